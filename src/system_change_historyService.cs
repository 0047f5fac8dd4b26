/*
 * Reads, inserts and deletes rows of the system_change_history table through the inherited conn
 * object. Listing works either as a keyword LIKE query returned as a DataTable, or through Search,
 * which builds SQL filtered by audit date and organization rights, pages rows on the client while
 * reading them and localizes change_type. FilterData then narrows an already loaded list in memory
 * and can copy the result into a shared list. Insert runs in the caller's transaction, while the
 * two delete methods build quoted key lists and run without one.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelbeTra.BLL
{
    public class system_change_historyService : BaseService
    {
        public DataTable GetSystemChangeHistorys(string columns, string keyWord, string orgAuth)
        {
            // columns names the single column that the keyword is matched against. orgAuth is
            // placed right after the LIKE predicate, so it must be empty or a fragment that
            // continues the WHERE clause. Rows are sorted on the combined date and time, newest
            // first.
            string strFormat = @"select system_change_history_key,computer_guid,userid,computer_name,loginid,
                                        organization_name,org_key,change_type,old_resource,new_resource,audit_date,audit_time 
                                        from system_change_history where {0} like @keyWord " + orgAuth + " order by (audit_date+audit_time) desc";
            SqlCommand cmd = new SqlCommand(string.Format(strFormat, columns));
            // The keyword is wrapped in % on both sides, so it matches anywhere in the column; an
            // empty keyword gives %% and matches every non-null value.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Runs one parameterized insert per item inside tran and returns the sum of affected row
        /// counts. An empty list runs nothing and returns 0.
        /// </summary>
        public int Insert(IList<system_change_history> list, Trans tran)
        {
            int result = 0;
            string strInsert = @"insert into system_change_history(system_change_history_key,computer_guid,userid,computer_name,loginid,
                           organization_name,org_key,change_type,old_resource,new_resource,audit_date,audit_time,is_sent) values
                            (@historyKey,@computerGuid,@userid,@computerName,@loginId,@orgName,@orgKey,@changeType,@oldResource,
                            @newResource,@auditDate,@auditTime,@isSent)";
            SqlCommand cmd = null;

            foreach (var item in list)
            {
                cmd = new SqlCommand(strInsert);
                cmd.Parameters.AddWithValue("@historyKey", item.system_change_history_key);
                cmd.Parameters.AddWithValue("@computerGuid", item.computer_guid);
                cmd.Parameters.AddWithValue("@userid", item.userid);
                cmd.Parameters.AddWithValue("@computerName", item.computer_name);
                cmd.Parameters.AddWithValue("@loginId", item.loginid);
                cmd.Parameters.AddWithValue("@orgName", item.organization_name);
                cmd.Parameters.AddWithValue("@orgKey", item.org_key);
                cmd.Parameters.AddWithValue("@changeType", item.change_type);
                cmd.Parameters.AddWithValue("@oldResource", item.old_resource);
                cmd.Parameters.AddWithValue("@newResource", item.new_resource);
                cmd.Parameters.AddWithValue("@auditDate", item.audit_date);
                cmd.Parameters.AddWithValue("@auditTime", item.audit_time);
                cmd.Parameters.AddWithValue("@isSent", item.is_sent);
                result += conn.ExecuteNonQuery(cmd, tran);
            }

            return result;
        }

        /// <summary>
        /// Concatenates one delete statement per key into a single batch and runs it once, outside
        /// any transaction. Single quotes in each key are doubled so the key stays one SQL string
        /// literal.
        /// </summary>
        public int Delete(IList<object> list)
        {
            string strDelete = "";
            foreach (var key in list)
            {
                strDelete += string.Format("delete from system_change_history where system_change_history_key='{0}'; ", key.ToString().Replace("'", "''"));
            }
            return conn.ExecuteNonQuery(strDelete); 
        }

        /// <summary>
        /// 建立 System_Change_History 的 SQL statment ( 支援中 : SQL server; Mysql )。
        /// 
        /// 修改理由 : SqlCommand ( 無法支援 Mysql )。
        /// </summary>
        public List<system_change_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // Builds a two-level query. The inner SELECT applies the date range and the
            // organization condition, and the outer SELECT replaces blank organization values with
            // a localized label. Paging is not done in SQL: rows are read in order, and those
            // outside starRowNum..endRowNum are skipped on the client.
            string TableName = "system_change_history";
            string[] Filtering = new string[] { "loginid", "change_type", "old_resource", "new_resource", "is_sent", "devicename", "usbid", "audit_date", "audit_time" };
            string DateField = "audit_date";
            string bindOrgAuth = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "org_key", sgo);

            string strSQL = string.Empty;
            strSQL += "SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", TableName);

            #region 顯示組織
            strSQL += " CASE";
            // An empty org_key shows the text mLng returns for PCLIST_DEPARTMENT instead of the
            // stored organization_name. custodian_org below is also tested for NULL.
            strSQL += string.Format(@" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";

            strSQL += " CASE";
            strSQL += string.Format(@" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            #endregion 顯示組織
            strSQL += string.Format(" {0}", string.Join(",", Filtering));
            strSQL += " FROM (";
            strSQL += " SELECT";

            #region 顯示組織
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", TableName);
            #endregion 顯示組織

            strSQL += string.Format(" {0}", string.Join(",", Filtering));
            // Both bounds are cut to yyyyMMdd in the WHERE added next, so the time of day is
            // ignored and the whole end day is included.
            strSQL += string.Format(" FROM {0}", TableName);

            // 已匯入的資料中，排除掉空白及未定義的偏好日期
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", DateField, BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            strSQL += bindOrgAuth;
            strSQL += ") AS mDT1";
            // Sorting by date, time and then key gives a fixed row order, which the client-side
            // paging relies on to return the same slice for the same bounds.
            strSQL += string.Format(" ORDER BY audit_date, audit_time, {0}_key", TableName);

            List<system_change_history> mList = new List<system_change_history>();
            using (var mCMD = conn.GetSqlStringCommond(strSQL))
            using (var mDR = conn.ExecuteReader(mCMD))
            {
                try
                {
                    // Maps each property name to its column ordinal. GetOrdinal throws for a
                    // property with no matching column, and the empty catch leaves that property
                    // out, so it keeps its default value.
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] fields = typeof(system_change_history).GetProperties();
                    Array.ForEach(fields, p =>
                    {
                        try
                        {
                            int idx = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, idx);
                        }
                        catch (Exception) { }
                    });


                    // paging query
                    int recindex = 1;
                    while (mDR.Read())
                    {
                        // recindex is the 1-based position of the row just read. With starRowNum
                        // 11 and endRowNum 20, rows 1 to 10 fail the test. Row 11 passes and
                        // leaves recindex at 12, and after row 20 is added recindex is 21, so the
                        // loop breaks having returned rows 11 to 20.
                        if (starRowNum <= recindex++)
                        {
                            system_change_history mData = new system_change_history();

                            Array.ForEach(fields, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    object mValue = mDR.GetValue(mDict[p.Name]);
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, mValue);
                                }
                            });
                            mList.Add(mData);

                            // The end check runs only after a kept row, so an endRowNum below
                            // starRowNum still returns one row. With fewer rows, the loop ends
                            // when Read returns false.
                            if (recindex > endRowNum) break;
                        }
                    }

                }
                finally
                {
                    // The command is cancelled before the reader closes, because the break can
                    // leave rows unread.
                    mCMD.Cancel();
                    mDR.Close();
                }
            }

            mList.ForEach(p =>
            {
                // Builds the lookup key from change_type with spaces removed and upper-cased, so
                // "disk added" becomes SYSTEM_CHANGE_CHANGETYPE_DISKADDED, and passes the raw
                // value as the second argument. change_type must not be null here.
                p.change_type = mLng.getString(string.Format("SYSTEM_CHANGE_CHANGETYPE_{0}", p.change_type.Replace(" ", string.Empty).ToUpper()), p.change_type);
            });

            return mList;
        }

        /// <summary>
        /// 這支只能在 MSSQL 跑, 請使用 Search
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<system_change_history> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // The Obsolete attribute has error set, so any call fails to compile. The method pages
            // on the server with ROW_NUMBER over the combined date and time expression. It
            // compares both bounds as yyyyMMddHHmmss and keeps RowNum from starRowNum to endRowNum
            // inclusive.
            string TableName = "system_change_history";
            string[] Filtering = new string[] { "loginid", "change_type", "old_resource", "new_resource", "is_sent", "devicename", "usbid", "audit_date", "audit_time" };
            string DateField = string.Empty;
            // For a provider other than SQL Server or MySQL, DateField stays empty.
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
                DateField = string.Format("({0} + {1})", "audit_date", "audit_time");
            else if (DBProvider.Mysql.Equals(ConnectionManager.ProviderName))
                DateField = string.Format("(CONCAT({0}, {1}))", "audit_date", "audit_time");

            string bindOrgAuth = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "org_key", sgo);

            string strSQL = string.Empty;
            strSQL += "SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", TableName);

            #region 顯示組織
            strSQL += " CASE";
            strSQL += string.Format(@" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";

            strSQL += " CASE";
            strSQL += string.Format(@" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            #endregion 顯示組織

            strSQL += string.Format(" {0}", string.Join(",", Filtering));
            strSQL += " FROM (";
            strSQL += " SELECT";
            strSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", DateField);

            #region 顯示組織
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", TableName);
            #endregion 顯示組織

            strSQL += string.Format(" {0}", string.Join(",", Filtering));
            strSQL += string.Format(" FROM {0}", TableName);
            // 已匯入的資料中，排除掉空白及未定義的偏好日期
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", DateField, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            strSQL += bindOrgAuth;
            strSQL += ") AS mDT1";
            strSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            return conn.GetDataReader<system_change_history>(strSQL);
        }

        /// <summary>
        /// With a null or empty keyword, source itself is returned rather than a copy. Otherwise
        /// the result is a new list of items where any of eleven text fields contains the keyword,
        /// ignoring case. If destination is given, it is locked, cleared and refilled with the
        /// result.
        /// </summary>
        public List<system_change_history> FilterData(string mKeyWord, List<system_change_history> source, List<system_change_history> destination)
        {
            List<system_change_history> result = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (result)
                {
                    result = source.Where(pv =>
                        pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.change_type.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.old_resource.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.new_resource.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.devicename.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.usbid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }

            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(result);
                }
            }

            return result;
        }

        /// <summary>
        /// The argument is expected to hold keys already joined by quote-comma-quote. The keys are
        /// split on that separator, their inner quotes are doubled, and they are rejoined, so a','b
        /// yields in ('a','b'). A null argument becomes in (''). errMsg receives the Result's Value
        /// and the return value its iValue.
        /// </summary>
        public int DeleteSystem_change_history(string system_change_history_keys, out string errMsg)
        {
            string strDeleteFormat = @"delete from system_change_history where system_change_history_key in ('{0}') ";

            string[] keys = (system_change_history_keys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            string strDelete = string.Format(strDeleteFormat, string.Join("','", keys.Select(k => k.Replace("'", "''"))));

            Result rs = conn.ExcuteSQLWithResult(strDelete);
            errMsg = rs.Value;
            return rs.iValue;
        }
    }
}
