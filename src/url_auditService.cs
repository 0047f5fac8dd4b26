/*
 * Reads and deletes url_audit rows and filters loaded records in memory, with every database call
 * going through conn. GetUrlAudits and GetUrlAudit return a raw table or mapped url_audit objects,
 * and Delete removes rows one key at a time. The Search overloads build a nested SELECT limited by
 * a date range and an organization condition from SecurityBase. The list-returning Search maps
 * reader columns onto url_audit properties by name and keeps only a window of row numbers.
 * FilterData can then narrow such a list by keyword and copy the result into a shared destination
 * list under a lock.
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
    /// Service for the url_audit table; the methods below share no state except conn.
    /// </summary>
    public class url_auditService : BaseService
    {
        public url_auditService()
        {

        }

        /// <param name="column">需要匹配的欄位</param>
        /// <param name="keyWord">需要匹配的關鍵字</param>
        /// <param name="orgAuth">權限組織語句</param>
        public DataTable GetUrlAudits(string column, string keyWord, string orgAuth)
        {
            // Both column and orgAuth are spliced into the SQL text; only the keyword is a
            // parameter. orgAuth lands after the LIKE test, so it must be empty or start with its
            // own connector such as AND. Rows are ordered newest first by the text formed from
            // audit_date followed by audit_time.
            SqlCommand mCmd = new SqlCommand(string.Format(@"select url_audit_key,computer_guid,userid,computer_name,loginid,organization_name,
                            org_key,change_type,audit_date,audit_time,url_address,url_title 
                            from url_audit where {0} like @keyWord " + orgAuth + " order by (audit_date+audit_time) desc", column));
            // The % on both sides makes a contains match: keyWord abc becomes %abc%, and an empty
            // keyword matches every non-null value of the column.
            mCmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(mCmd);
        }

        /// <summary>
        /// Returns one url_audit per matching row, or an empty list (never null) when nothing
        /// matches.
        /// </summary>
        public IList<url_audit> GetUrlAudit(string changeKey, Trans tran)
        {
            IList<url_audit> list = new List<url_audit>();
            // ISNULL turns each NULL column into an empty string, so every mapped property below
            // is a string and is empty where the column was NULL.
            string commandText = string.Format(@"select url_audit_key, ISNULL(computer_guid,'') computer_guid, ISNULL(userid,'') userid,
                        ISNULL(computer_name,'') computer_name, ISNULL(loginid,'') loginid,
                        ISNULL(organization_name,'') organization_name, ISNULL(org_key,'') org_key,
                        ISNULL(change_type,'') change_type, ISNULL(url_address,'') url_address,
                        ISNULL(url_title,'') url_title, ISNULL(audit_date,'') audit_date, ISNULL(audit_time,'') audit_time 
                        from url_audit where url_audit_key in(@changeKey)");
            SqlCommand mCmd = new SqlCommand(commandText);
            // The whole changeKey string is bound as one value, so IN(@changeKey) compares each
            // key against that single string.
            mCmd.Parameters.AddWithValue("@changeKey", changeKey);

            foreach (DataRow dr in conn.GetDataTable(mCmd).Rows)
            {
                url_audit mUrlAudit = new url_audit();

                mUrlAudit.audit_date = dr["audit_date"].ToString();
                mUrlAudit.audit_time = dr["audit_time"].ToString();
                mUrlAudit.change_type = dr["change_type"].ToString();
                mUrlAudit.computer_guid = dr["computer_guid"].ToString();
                mUrlAudit.computer_name = dr["computer_name"].ToString();
                mUrlAudit.loginid = dr["loginid"].ToString();
                mUrlAudit.url_address = dr["url_address"].ToString();
                mUrlAudit.url_title = dr["url_title"].ToString();
                mUrlAudit.organization_name = dr["organization_name"].ToString();
                mUrlAudit.org_key = dr["org_key"].ToString();
                mUrlAudit.userid = dr["userid"].ToString();
                mUrlAudit.url_audit_key = dr["url_audit_key"].ToString();

                list.Add(mUrlAudit);
            }
            return list;
        }

        /// <summary>
        /// Runs one DELETE per key inside tran. The result is the affected-row count of the last
        /// delete only: for keys A and B where only A exists it returns 0, and an empty list also
        /// returns 0.
        /// </summary>
        public int Delete(IList<object> list, Trans tran)
        {
            int result = 0;
            string commandText = "delete from url_audit where url_audit_key=@changeKey";
            SqlCommand mCmd = null;
            foreach (object key in list)
            {
                mCmd = new SqlCommand(commandText);
                // The key is bound as its ToString() text, so a key of any type is compared as a
                // string; a null entry throws before its command runs.
                mCmd.Parameters.AddWithValue("@changeKey", key.ToString());
                result = conn.ExecuteNonQuery(mCmd, tran);
            }
            return result;
        }

        /// <summary>
        /// Returns an open DbDataReader over url_audit rows whose joined date and time fall between
        /// the two bounds, narrowed by the user's organization condition; the caller receives the
        /// reader and must close it.
        /// </summary>
        public DbDataReader Search(DateTime BDateTime
            , DateTime EDateTime
            , string mUserKey
            , Languages mLng)
        {
            string tableName = "url_audit";
            var columns = new string[] { "loginid", "url_address", "url_title", "audit_date", "audit_time" };
            string dttxt = string.Empty;
            // The date and time columns are joined into one comparable value. MySQL uses CONCAT,
            // and SQLite and every other provider use +. An 8-digit date and a 6-digit time give
            // 14 characters to compare with bounds written as yyyyMMddHHmmss.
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
            // The fragment from org_auth is appended right after the date test, so it is read as a
            // continuation of the inner WHERE clause.
            string OrderAuth = SecurityBase.org_auth(mUserKey, false, tableName, "org_key");
            // Start time for the TraceTime call made once the reader is open.
            DateTime dtStart = DateTime.Now;

            #region SQL
            string sql = string.Empty;
            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql += " CASE";
            // Rows with an empty org_key show the localized PCLIST_DEPARTMENT text instead of
            // organization_name, embedded as an N'' literal.
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE organization_name";
            sql += " END AS organization_name,";

            sql += " CASE";
            // custodian_org falls back to the same text when it is empty or NULL.
            // organization_name falls back only when org_key is empty, whatever organization_name
            // itself holds.
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE custodian_org";
            sql += " END AS custodian_org,";

            sql += string.Format(" {0}", string.Join(",", columns));
            // The inner SELECT applies the date and organization filters; the outer SELECT,
            // aliased mDT1, only replaces the two organization columns.
            sql += " FROM (";
            sql += " SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            sql += string.Format(" {0}", string.Join(",", columns));
            sql += string.Format(" FROM {0}", tableName);
            // Both bounds use the invariant culture, so their digits do not depend on the thread
            // culture. BETWEEN includes both ends.
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'",
                dttxt,
                BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sql += OrderAuth;
            sql += ") AS mDT1";
            #endregion

            var mCmd = conn.GetSqlStringCommond(sql);
            var mContext = conn.ExecuteReader(mCmd);
            // Logs the time elapsed since dtStart under ITConsole, labelled with this class and
            // method name. It covers building the SQL and opening the reader, not reading the
            // rows.
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), dtStart, false);
            return mContext;
        }

        /// <summary>
        /// 開啟 DataReader, 統一格式後存進 List&lt;url_audit&gt;.
        /// </summary>
        /// <param name="BDateTime">搜尋的起始時間</param>
        /// <param name="EDateTime">搜尋的迄止時間</param>
        /// <param name="starRowNum">截取搜尋結果的起始筆數</param>
        /// <param name="endRowNum">截取搜尋結果的終止筆數</param>
        /// <param name="mUserKey">目前登入的使用者Key</param>
        /// <param name="sgo">搜尋者是否被授權可以看到哪些組織機構節點</param>
        /// <param name="mLng">語系資料</param>
        public List<url_audit> Search(DateTime BDateTime
            , DateTime EDateTime
            , long starRowNum
            , long endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng)
        {
            // Unlike the reader overload, this one also selects browser and browser_version and
            // builds each record itself.
            string tableName = "url_audit";
            var columns = new string[] { "loginid", "url_address", "url_title", "browser", "browser_version", "audit_date", "audit_time" };
            // Only audit_date is compared, and the bounds keep just their yyyyMMdd part. Any time
            // of day in BDateTime or EDateTime is ignored, and every row from the start day
            // through the end day qualifies.
            string dttxt = "audit_date";
            string OrderAuth = SecurityBase.org_auth(mUserKey, false, tableName, "org_key");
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

            List<url_audit> mList = new List<url_audit>();
            // The using block disposes the command. The finally block stops the command and then
            // closes the reader, which also runs when break leaves rows unread or when mapping
            // throws.
            using (var mCmd = conn.GetSqlStringCommond(sql))
            {
                Dictionary<string, int> mDict;
                var mDR = conn.ExecuteReader(mCmd);
                int mRowNum = 1;
                try
                {
                    mDict = new Dictionary<string, int>();
                    // Builds a name-to-ordinal map once per query. GetOrdinal throws for a
                    // property with no matching column, and the empty catch just leaves that
                    // property out, so it keeps its default on every record.
                    PropertyInfo[] properties = typeof(url_audit).GetProperties();
                    Array.ForEach(properties, (p) =>
                    {
                        try
                        {
                            var i = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, i);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    while (mDR.Read())
                    {
                        // mRowNum is the 1-based number of the row just read, and rows numbered
                        // below starRowNum are skipped. With starRowNum 11 and endRowNum 20, rows
                        // 1 to 10 are skipped; after row 20 is added mRowNum is 21, which exceeds
                        // 20, so exactly 10 records are returned.
                        if (starRowNum > mRowNum++)
                        {
                            continue;
                        }

                        url_audit mData = new url_audit();

                        Array.ForEach(properties, (p) =>
                        {
                            // Only properties found in the map are set; the rest stay at their
                            // defaults.
                            if (mDict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(mDict[p.Name]);
                                // The raw column value, which may be DBNull, goes to
                                // Utility.SetPropertyInfoValue for assignment.
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });

                        mList.Add(mData);

                        // The end test comes after the add, so once starRowNum is reached at least
                        // one row is returned. With starRowNum 5 and endRowNum 3, row 5 is added
                        // and the loop stops.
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

            // Empty when no row matched or when starRowNum lies beyond the last row.
            return mList;
        }

        /// <summary>
        /// 這支只能在 MSSQL 跑, 請使用 Search
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<url_audit> SearchBySQLPageList(DateTime BDateTime
            , DateTime EDateTime
            , long starRowNum
            , long endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng)
        {
            // The Obsolete attribute has its error flag set, so any call to this method is a
            // compile error.
            string tableName = "url_audit";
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
            // Unlike the other url_audit searches, the organization condition here comes from
            // getBindOrganizationSQLCondition1, which also receives sgo.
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
            // ROW_NUMBER numbers the filtered rows by the joined date and time in ascending order.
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
            // Paging happens in the database: only rows whose RowNum lies from starRowNum to
            // endRowNum inclusive are returned, so 1 and 50 give the first 50.
            sql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            #endregion

            var mList = conn.GetDataReader<url_audit>(sql);
            return mList;
        }

        /// <summary>
        /// Keeps the records in which any of ten text fields contains the keyword, ignoring case. A
        /// null or empty keyword keeps every record.
        /// </summary>
        public List<url_audit> FilterData(string mKeyWord, List<url_audit> source, List<url_audit> destination)
        {
            DateTime mDT = DateTime.Now;
            var rst = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // Locks source while it is enumerated, so code that locks the same list cannot
                // change it during the query; ToList finishes the copy inside the lock.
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

            // When a destination is given, its contents are replaced by the result under its own
            // lock, so code that locks destination never sees it half filled.
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(rst);
                }
            }

            // The result is source itself when no keyword was given, and a new list otherwise.
            return rst;
        }
    }
}
