/*
 * Queries, pages, filters, archives and deletes rows of the system_audit_log table. Callers get
 * the rows either as DataTables or as system_audit_log entities mapped by property name. Search
 * reads the rows for a date range and the user's bound organizations and keeps only the requested
 * page while reading. FilterData then narrows that in-memory list by a keyword and can copy the
 * result into a shared output list. Methods that take comma-separated keys turn them into quoted
 * IN lists through ToSqlInList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTra.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.ExtensionMethods;
using System.Collections;
using log4net;

namespace BelbeTra.BLL
{
    public class system_audit_logService : BaseService
    {
        public system_audit_logService()
        {
        }

        /// <summary>
        /// column is quoted as an identifier by SqlCommandBuilder, so it is read as a column name.
        /// A null value is compared as an empty string, and the keyword matches anywhere in the
        /// text: "abc" is bound as %abc%. % or _ inside keyWord act as LIKE wildcards. orgAuth is
        /// appended as raw SQL before the newest-first ordering on audit_date+audit_time.
        /// </summary>
        public DataTable GetSystemAuditLogs(string column, string keyWord, string orgAuth)
        {
            SqlCommand strCmd = new SqlCommand(string.Format(
                        @"select system_audit_log_key,computer_guid,userid,computer_name,login_id,organization_name,
                            org_key,audit_date,audit_time,ip_address from system_audit_log where isnull({0},'')
                            like @keyWord " + orgAuth + " order by (audit_date+audit_time) desc", new SqlCommandBuilder().QuoteIdentifier(column)));
            strCmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(strCmd);
        }
        /// <summary>
        /// get system audit log by system_audit_log_key
        /// </summary>
        public IList<Entity.system_audit_log> GetSystemAuditLog(string changeKey, Trans tran)
        {
            // changeKey is a comma-separated key list. ISNULL turns every null column into an
            // empty string, so each entity field gets "" rather than DBNull text.
            IList<Entity.system_audit_log> list = new List<system_audit_log>();
            string sql = string.Format(
                        @"select system_audit_log_key, ISNULL(computer_guid,'') computer_guid, ISNULL(userid,'') userid,
                        ISNULL(computer_name,'') computer_name, ISNULL(login_id,'') login_id,
                        ISNULL(organization_name,'') organization_name, ISNULL(org_key,'') org_key,
                        ISNULL(audit_date,'') audit_date, ISNULL(audit_time,'') audit_time, ISNULL(ip_address,'') ip_address 
                        from system_audit_log where system_audit_log_key in('{0}')", ToSqlInList(changeKey));
            foreach (DataRow row in conn.GetDataTable(sql).Rows)
            {
                system_audit_log sysaudit = new Entity.system_audit_log();
                sysaudit.audit_date = row["audit_date"].ToString();
                sysaudit.audit_time = row["audit_time"].ToString();
                sysaudit.computer_guid = row["computer_guid"].ToString();
                sysaudit.computer_name = row["computer_name"].ToString();
                sysaudit.ip_address = row["ip_address"].ToString();
                sysaudit.organization_name = row["organization_name"].ToString();
                sysaudit.org_key = row["org_key"].ToString();
                sysaudit.userid = row["userid"].ToString();
                sysaudit.system_audit_log_key = row["system_audit_log_key"].ToString();
                sysaudit.login_id = row["login_id"].ToString();
                list.Add(sysaudit);
            }
            return list;
        }

        /// <summary>
        /// Builds one DELETE per item from each item's ToString(), with single quotes doubled. All
        /// of them run as one batch, and the method returns the affected count.
        /// </summary>
        public int Delete(IList<object> list, Trans tran)
        {
            string sql = "";
            foreach (object mItem in list)
            {
                sql += string.Format("delete from system_audit_log where system_audit_log_key='{0}'; ", mItem.ToString().Replace("'", "''"));
            }
            return conn.ExecuteNonQuery(sql, tran);
        }

        #region SELECT
        /// <summary>
        /// 搜尋資料,只支援SQLServer
        /// </summary>
        /// <param name="BDateTime">起始日期時間</param>
        /// <param name="EDateTime">結束日期時間</param>
        public List<system_audit_log> Search(
            DateTime BDateTime,
            DateTime EDateTime,
            long starRowNum,
            long endRowNum,
            string mUserKey,
            security_group_organizationService sgo,
            Languages mLng
            )
        {
            // Filters on audit_date only, formatted as yyyyMMdd, so the time of day in BDateTime
            // and EDateTime has no effect. BETWEEN makes both end days inclusive.
            string strDataTableName = "system_audit_log";
            string[] fieldNames = { "login_id", "ip_address", "audit_date", "audit_time" };
            string dtTimeExpression = "audit_date";
            string bindOrgCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, strDataTableName, "org_key", sgo);

            DateTime dtStart = DateTime.Now;

            string sql = string.Empty;
            #region 主資料局
            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", strDataTableName);
            sql += " CASE";
            // A row with an empty org_key shows the localized "unassigned organization" label
            // instead of its organization_name. custodian_org gets the same label when it is empty
            // or null.
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE organization_name";
            sql += " END AS organization_name,";
            sql += " CASE";
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE custodian_org";
            sql += " END AS custodian_org,";
            sql += string.Format(" {0}", string.Join(",", fieldNames));

            sql += " FROM (";
            #region SQL1: 搜尋眼界範圍內的資料
            sql += " SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", strDataTableName);
            sql += string.Format(" {0}", string.Join(",", fieldNames));
            sql += string.Format(" FROM {0}", strDataTableName);
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'",
                dtTimeExpression,
                BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
                );

            // The organization condition for mUserKey is appended inside the subquery, after the
            // date filter.
            sql += bindOrgCondition;
            #endregion
            sql += ") AS mDT1";
            #endregion // 主資局局

            List<system_audit_log> list = new List<system_audit_log>();
            using (DbCommand mCMD = this.conn.GetSqlStringCommond(sql))
            {
                Dictionary<string, int> mDict;
                DbDataReader mDR = this.conn.ExecuteReader(mCMD);
                int iCounter = 1;
                try
                {
                    mDict = new Dictionary<string, int>();
                    PropertyInfo[] props = typeof(system_audit_log).GetProperties();
                    // Get Field Index
                    Array.ForEach<PropertyInfo>(props, p =>
                    {
                        try
                        {
                            int mOrdinal = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, mOrdinal);
                        }
                        catch (Exception) { }
                    });

                    while (mDR.Read())
                    {
                        // Paging happens while reading, with 1-based positions. For starRowNum=11
                        // and endRowNum=20, rows 1–10 are skipped, rows 11–20 are added, and after
                        // row 20 iCounter is 21, so the loop stops. The query has no ORDER BY, so
                        // positions follow the order the database returns.
                        if (starRowNum > iCounter++) { continue; }
                        system_audit_log mData = new system_audit_log();
                        Array.ForEach<PropertyInfo>(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                object obj = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, obj);
                            }
                        });
                        list.Add(mData);
                        if (iCounter > endRowNum) { break; }
                    }// while (mDR.Read())
                }
                finally
                {
                    // Cancelling the command before Close lets SqlClient stop rather than read the
                    // remaining rows when the loop breaks early.
                    mCMD.Cancel();
                    mDR.Close();
                }
            }

            return list;
        }
        /// <summary>
        /// 使用分頁的子查詢來達成資料取出的目的
        /// 只有SQLServer可以用
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<system_audit_log> SearchBySQLPageList(
            DateTime BDateTime,
            DateTime EDateTime,
            long starRowNum,
            long endRowNum,
            string mUserKey,
            security_group_organizationService sgo,
            Languages mLng
            )
        {
            // Marked Obsolete with error set to true, so any call to it fails to compile. It pages
            // on the server with ROW_NUMBER over the combined date and time, built with + on SQL
            // Server and CONCAT on MySQL.
            string strDataTableName = "system_audit_log";
            string[] fieldNames = { "login_id", "ip_address", "audit_date", "audit_time" };
            string dtTimeExpression = string.Empty;
            if (DBProvider.SQLServer.Equals(ConnectionManager.ProviderName))
            {
                dtTimeExpression = string.Format("({0} + {1})", "audit_date", "audit_time");
            }
            else if (DBProvider.MySQL.Equals(ConnectionManager.ProviderName))
            {
                dtTimeExpression = string.Format("(CONCAT({0}, {1}))", "audit_date", "audit_time");
            }
            string bindOrgCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, strDataTableName, "org_key", sgo);

            DateTime dtStart = DateTime.Now;

            string sql = string.Empty;
            #region 主資料局
            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", strDataTableName);
            sql += " CASE";
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE organization_name";
            sql += " END AS organization_name,";
            sql += " CASE";
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += " ELSE custodian_org";
            sql += " END AS custodian_org,";
            sql += string.Format(" {0}", string.Join(",", fieldNames));

            sql += " FROM (";
            #region SQL1: 搜尋眼界範圍內的資料
            sql += " SELECT";
            sql += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", dtTimeExpression);
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", strDataTableName);
            sql += string.Format(" {0}", string.Join(",", fieldNames));
            sql += string.Format(" FROM {0}", strDataTableName);
            // Here the bounds use yyyyMMddHHmmss, so both date and time of day limit the range.
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'",
                dtTimeExpression,
                BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                );

            sql += bindOrgCondition;
            #endregion
            sql += ") AS mDT1";

            // Keeps RowNum positions starRowNum through endRowNum inclusive, numbered in ascending
            // date-time order.
            sql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            #endregion // 主資局局

            return this.conn.GetDataReader<Entity.system_audit_log>(sql);
        }
        #endregion

        /// <summary>
        /// With an empty or null keyword, returns the source list itself. Otherwise it returns a
        /// new list of rows where any of seven text fields contains the keyword, ignoring case. If
        /// destination is given, it is cleared and refilled with the result under a lock, so a
        /// caller holding that list sees the output.
        /// </summary>
        public List<system_audit_log> FilterData(
            string mKeyWord,
            List<system_audit_log> source,
            List<system_audit_log> destination)
        {
            DateTime dtStart = DateTime.Now;
            List<system_audit_log> returnList = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    /*
                     * Entity Framework 的 ToList () 似乎會用到可怕的系統資源
                     * 之前用 Lamba 的方式過濾資料時, 會發生系統資源耗盡的問題
                     * 檔遇上 LINQ to Entities 就要特別小心了
                     */
                    returnList = source.Where<system_audit_log>(pv =>
                        pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.login_id.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.ip_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        ).ToList();
                }
            }

            if (null != destination)// 傳址回此當作輸出緩衝區
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(returnList);
                }
            }// 傳址...
            return returnList;
        }

        /// <returns>影響資料庫的筆數</returns>
        public int Transfor_sysem_audit_log(string sysem_audit_log_key, out string errMsg)
        {
            // The first statement copies the matching rows into system_audit_log_history, then the
            // second deletes them from system_audit_log, both in one batch. Because INSERT lists
            // no columns, the history table must have the same columns in the same order. errMsg
            // and the return value come from the batch result.
            string msg = string.Empty;
            string sql = string.Format(
                            @"insert into system_audit_log_history 
             select system_audit_log.* from system_audit_log where system_audit_log_key in ('{0}'); 
             delete from system_audit_log where system_audit_log_key in ('{0}'); ", ToSqlInList(sysem_audit_log_key));

            Result result = conn.ExcuteSQLWithResult(sql);
            errMsg = result.Value;
            return result.iValue;
        }

        /// <summary>
        /// 刪除系統稽核紀錄
        /// </summary>
        /// <param name="sysem_audit_log_key">system_audit_log_key 的 GUID, 以 ',' 隔開</param>
        /// <param name="errMsg">錯誤資訊</param>
        /// <returns>影響資料庫的筆數</returns>
        public int Deletesysem_audit_log(string sysem_audit_log_key, out string errMsg)
        {
            // sysem_audit_log_key is a comma-separated key list. errMsg takes the result's message
            // and the method returns its affected count.
            string sql = string.Format(
                                @"delete from system_audit_log where system_audit_log_key IN ('{0}'); ", ToSqlInList(sysem_audit_log_key));

            Result result = conn.ExcuteSQLWithResult(sql);
            errMsg = result.Value;
            return result.iValue;
        }

        /// <summary>
        /// Splits the keys on commas, trims spaces and single quotes from each end, doubles any
        /// inner quote, and joins them with ','. The caller's format string supplies the outer
        /// quotes. For example, " a ,'b'" becomes a','b, which gives in ('a','b'). A null input
        /// gives in ('').
        /// </summary>
        private static string ToSqlInList(string keys)
        {
            return string.Join("','", (keys ?? string.Empty).Split(',')
                .Select(k => k.Trim(' ', '\'').Replace("'", "''")));
        }
    }
}
