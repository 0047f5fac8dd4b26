/*
 * Reads and deletes url_audit_history rows and filters loaded records in memory, following the
 * same pattern as the url_audit service. GetUrlAuditHistorys returns a keyword-matched table, and
 * Delete removes rows one key at a time. Search builds a date-bounded nested SELECT narrowed by an
 * organization condition and maps a window of reader rows onto url_audit_history properties by
 * name. FilterData narrows such a list by keyword and can copy the result into a shared
 * destination list under a lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.DAL;
using BelbeTra.Entity;
using System.Linq;
using System.Data.Common;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.ExtensionMethods;
using System.Reflection;
using System.Globalization;
namespace BelbeTra.BLL
{
    /// <summary>
    /// Service for the url_audit_history table; its methods share no state except conn.
    /// </summary>
    public class url_audit_historyService : BaseService
    {
        public url_audit_historyService()
        {
        }

        /// <param name="column">需要匹配的欄位</param>
        /// <param name="keyWord">需要匹配的關鍵字</param>
        /// <param name="orgAuth">權限組織語句</param>
        public DataTable GetUrlAuditHistorys(string column, string keyWord, string orgAuth)
        {
            // column and orgAuth are placed into the SQL text as given, and orgAuth must carry its
            // own leading connector because it follows the LIKE test. Rows are ordered newest
            // first by audit_date followed by audit_time.
            SqlCommand mCmd = new SqlCommand(string.Format(@"select url_audit_history_key,computer_guid,userid,computer_name,loginid,
                            organization_name,org_key,change_type,audit_date,audit_time,url_address,url_title 
                            from url_audit_history where {0} like @keyWord " + orgAuth + " order by (audit_date+audit_time)\r\n                            desc", column));
            // The keyword is wrapped in % for a contains match; an empty keyword matches every
            // non-null value of the column.
            mCmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(mCmd);
        }

        /// <summary>
        /// Deletes each key with its own command through conn.ExcuteSQL and takes no transaction
        /// argument. It returns the last command's result only, and 0 for an empty list.
        /// </summary>
        public int Delete(IList<object> list)
        {
            int result = 0;
            string commandText = "delete from url_audit_history where url_audit_history_key=@historyKey";
            SqlCommand mCmd = null;
            foreach (object key in list)
            {
                mCmd = new SqlCommand(commandText);
                // Each key is bound as its ToString() text; a null entry throws.
                mCmd.Parameters.AddWithValue("@historyKey", key.ToString());
                result = conn.ExcuteSQL(mCmd);
            }
            return result;
        }

        /// <summary>
        /// 取出搜尋結果, 統一格式後存進 List&lt;url_audit_history&gt;.
        /// </summary>
        /// <param name="BDateTime">搜尋的起始時間</param>
        /// <param name="EDateTime">搜尋的迄止時間</param>
        /// <param name="starRowNum">截取搜尋結果的起始筆數</param>
        /// <param name="endRowNum">截取搜尋結果的終止筆數</param>
        /// <param name="mUserKey">目前登入的使用者Key</param>
        /// <param name="sgo">搜尋者是否被授權可以看到哪些組織機構節點</param>
        /// <param name="mLng">語系資料</param>
        public List<url_audit_history> Search(DateTime BDateTime
            , DateTime EDateTime
            , long starRowNum
            , long endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng)
        {
            // Maps a window of matching url_audit_history rows into a list, including the browser
            // and browser_version columns.
            string tableName = "url_audit_history";
            var columns = new string[] { "loginid", "url_address", "url_title", "browser", "browser_version", "audit_date", "audit_time" };
            // Only audit_date is compared, against yyyyMMdd bounds, so whole days are included and
            // any time in the bounds is ignored.
            string dttxt = "audit_date";
            // The organization condition comes from getBindOrganizationSQLCondition1, which also
            // receives sgo, and is appended to the inner WHERE clause.
            string OrderAuth = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, tableName, "org_key", sgo);
            DateTime dtStart = DateTime.Now;

            #region SQL
            string sql = string.Empty;
            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql += " CASE";
            // An empty org_key shows the localized PCLIST_DEPARTMENT text instead of
            // organization_name.
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE organization_name";
            sql += " END AS organization_name,";

            sql += " CASE";
            // An empty or NULL custodian_org also falls back to that text.
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE custodian_org";
            sql += " END AS custodian_org,";

            sql += string.Format(" {0}", string.Join(",", columns));
            sql += " FROM (";
            sql += " SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            sql += string.Format(" {0}", string.Join(",", columns));
            sql += string.Format(" FROM {0}", tableName);

            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'",
                dttxt,
                BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            sql += OrderAuth;
            sql += ") AS mDT1";
            #endregion

            List<url_audit_history> mList = new List<url_audit_history>();
            using (var mCmd = conn.GetSqlStringCommond(sql))
            {
                Dictionary<string, int> mDict;
                // The finally block stops the command and then closes the reader, both after an
                // early break and after an exception.
                var mDR = conn.ExecuteReader(mCmd);
                int mRowNum = 1;
                try
                {
                    mDict = new Dictionary<string, int>();
                    PropertyInfo[] properties = typeof(url_audit_history).GetProperties();
                    Array.ForEach(properties, (p) =>
                    {
                        try
                        {
                            // GetOrdinal throws for a property with no matching column; the empty
                            // catch leaves that property unmapped, so it keeps its default.
                            var i = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, i);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    while (mDR.Read())
                    {
                        // Rows numbered below starRowNum, counting from 1, are skipped. With
                        // starRowNum 1 and endRowNum 5, rows 1 to 5 are added and the loop breaks
                        // when mRowNum reaches 6.
                        if (starRowNum > mRowNum++)
                        {
                            continue;
                        }

                        url_audit_history mData = new url_audit_history();

                        Array.ForEach(properties, (p) =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });

                        mList.Add(mData);

                        // Checked after the add, so at least one row is returned once starRowNum
                        // is reached, even when endRowNum is smaller.
                        if (mRowNum > endRowNum)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    mCmd.Cancel();
                    mDR.Close();
                }
            }

            return mList;
        }

        /// <summary>
        /// 這支只能在 MSSQL 跑, 請使用 Search
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<url_audit_history> SearchBySQLPageList(DateTime BDateTime
            , DateTime EDateTime
            , long starRowNum
            , long endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng)
        {
            // Calling this method fails to compile because its Obsolete attribute has the error
            // flag set.
            string tableName = "url_audit_history";
            var columns = new string[] { "loginid", "url_address", "url_title", "audit_date", "audit_time" };
            string dttxt = string.Empty;
            if (DBProvider.SQLite.Equals(ConnectionManager.ProviderName))
            {
                dttxt = string.Format("({0} + {1})", "audit_date", "audit_time");
            }
            else if (DBProvider.MySQL.Equals(ConnectionManager.ProviderName))
            {
                dttxt = string.Format("(CONCAT({0}, {1}))", "audit_date", "audit_time");
            }
            else
            {
                dttxt = string.Format("({0} + {1})", "audit_date", "audit_time");
            }
            string OrderAuth = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, tableName, "org_key", sgo);
            DateTime dtStart = DateTime.Now;

            #region SQL
            string sql = string.Empty;
            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql += " CASE";
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE organization_name";
            sql += " END AS organization_name,";

            sql += " CASE";
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE custodian_org";
            sql += " END AS custodian_org,";

            sql += string.Format(" {0}", string.Join(",", columns));
            sql += " FROM (";
            sql += " SELECT";
            // Rows are numbered by the joined date and time, and the outer WHERE keeps RowNum from
            // starRowNum to endRowNum inclusive.
            sql += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", dttxt);
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            sql += string.Format(" {0}", string.Join(",", columns));
            sql += string.Format(" FROM {0}", tableName);
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'",
                dttxt,
                BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sql += OrderAuth;
            sql += ") AS mDT1";
            sql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            #endregion

            var mList = conn.GetDataReader<url_audit_history>(sql);
            return mList;
        }

        /// <summary>
        /// Keeps the records in which any of ten text fields contains the keyword, ignoring case;
        /// with no keyword, source itself is the result.
        /// </summary>
        public List<url_audit_history> FilterData(string mKeyWord, List<url_audit_history> source, List<url_audit_history> destination)
        {
            DateTime mDT = DateTime.Now;
            var rst = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // source stays locked while it is enumerated and copied by ToList.
                lock (source)
                {
                    rst = source
                        .Where(pv =>
                            pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.url_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.url_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.browser.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.browser_version.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        )
                        .ToList();
                }
            }

            if (destination != null)
            {
                // destination is cleared and refilled under its own lock, so code that locks it
                // sees the whole result or none of it.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(rst);
                }
            }

            return rst;
        }
    }
}
