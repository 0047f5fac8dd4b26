/*
 * Reads and deletes rows of the log_unshutdown_computer table, and filters loaded rows in memory.
 * Comma-separated serial lists pass through JoinSerialKeys, which keeps only GUID-shaped entries,
 * before GetUnshutdownAuditLog and Delete put them into their SQL text. Both Search overloads run
 * the same join, which keeps only the row with the latest ping time for each computer and day.
 * They restrict that join by a date range and by the organization condition from
 * SecurityBase.org_auth. One overload hands back the open reader; the other maps a window of rows
 * onto unshutdown_audit_log objects, which FilterData can then narrow by keyword and copy into a
 * shared list.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraLibrary.Commons;
using static BelbeTraLibrary.Diagnostics;
using BelbeTraLibrary.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Trans = BelbeTra.DAL.Trans;
using Convert = BelbeTraLibrary.Commons.Convert;
using Newtonsoft.Json;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Queries run through the conn member, which is not declared here and so comes from
    /// BaseService.
    /// </summary>
    public class unshutdown_audit_logService : BaseService
    {
        #region 宣告
        #endregion

        public unshutdown_audit_logService()
        {
        }

        #region GetUnshutdownAuditLogs(查詢log_unshutdown_computer表)
        public DataTable GetUnshutdownAuditLogs(string column, string keyWord, string orgAuth)
        {
            // The column name is spliced into the SQL text, because a column name cannot be a
            // parameter. It must consist only of letters, digits, underscores, dots and square
            // brackets. A null, empty or non-matching name returns an empty DataTable without
            // querying the database.
            if (string.IsNullOrEmpty(column) || !System.Text.RegularExpressions.Regex.IsMatch(column, @"^[A-Za-z0-9_\.\[\]]+$"))
                return new DataTable();
            // orgAuth is appended right after the LIKE condition, so it has to be an empty string
            // or SQL text that continues the WHERE clause. Rows come back newest first by
            // smartping_datetime.
            var sqlCmd = new System.Data.SqlClient.SqlCommand(String.Format(@"select serial, belbetra_serial, computername, loginid, 
                        custodian, custodian_org, smartping_datetime, org_key
                        from log_unshutdown_computer where {0} like @keyWord " + orgAuth + @" order by 
                        (smartping_datetime) desc", column));
            // Wrapping the keyword in % makes this a substring match: keyWord "PC" becomes "%PC%".
            // An empty keyWord gives "%%", which matches every non-null value of the column.
            sqlCmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(sqlCmd);
        }
        #endregion

        #region GetUnshutdownAuditLog(取得(log_unshutdown_computer表)單筆紀錄)
        public IList<unshutdown_audit_log> GetUnshutdownAuditLog(string changeKeys, Trans tran)
        {
            IList<unshutdown_audit_log> unshutdownAuditLogList = new List<unshutdown_audit_log>();
            // ISNULL turns missing columns into empty strings, so the ToString calls below never
            // see DBNull. The quotes around {0} pair with the "','" separators that JoinSerialKeys
            // puts between keys.
            string strSQL = string.Format(@"select serial, ISNULL(belbetra_serial,'') belbetra_serial, 
                        ISNULL(computername,'') computername, ISNULL(loginid,'') loginid, ISNULL(custodian,'') custodian, 
                        ISNULL(custodian_org,'') custodian_org, ISNULL(smartping_datetime,'') smartping_datetime, ISNULL(org_key,'') org_key
                        from log_unshutdown_computer where serial in ('{0}') ", JoinSerialKeys(changeKeys));

            DataTable dt = conn.GetDataTable(strSQL);
            foreach (DataRow dr in dt.Rows)
            {
                unshutdown_audit_log ual = new unshutdown_audit_log();
                ual.serial = new Guid(dr["serial"].ToString());
                ual.belbetra_serial = dr["belbetra_serial"].ToString();
                ual.computername = dr["computername"].ToString();
                ual.loginid = dr["loginid"].ToString();
                ual.custodian = dr["custodian"].ToString();
                ual.custodian_org = dr["custodian_org"].ToString();
                // smartping_datetime keeps its default when the column came back empty; only
                // non-empty text is converted.
                if (dr["smartping_datetime"].ToString() != string.Empty)
                    ual.smartping_datetime = Convert.ToDateTime(dr["smartping_datetime"].ToString());
                ual.org_key = dr["org_key"].ToString();
                unshutdownAuditLogList.Add(ual);
            }

            return unshutdownAuditLogList;
        }
        #endregion

        #region 刪除手動整理(log_unshutdown_computer表)資料
        /// <summary>
        /// Takes the same comma-separated serial list as GetUnshutdownAuditLog, and keys that do
        /// not parse as GUIDs are dropped before the statement is built. The result's Value is
        /// passed back as errMsg and its iValue as the return value.
        /// </summary>
        public int Delete(string unshutdown_computer_key, out string errMsg)
        {
            string mSQL = string.Format(@"
DELETE FROM log_unshutdown_computer 
      WHERE serial IN ('{0}'); ", JoinSerialKeys(unshutdown_computer_key));
            var mResult = conn.ExcuteSQLWithResult(mSQL);
            errMsg = mResult.Value;
            return mResult.iValue;
        }

        /// <summary>
        /// Splits on commas, trims spaces and single quotes from each part, and keeps only the
        /// parts Guid.TryParse accepts. The parts are joined with "','" so the caller's surrounding
        /// quotes close the list. Example: " 'k1' , x, k2", with k1 and k2 valid GUIDs, yields
        /// k1','k2, which becomes ('k1','k2') in the SQL; x is dropped. Null or empty input, or
        /// input with no valid GUID, gives an empty string, and duplicates are kept.
        /// </summary>
        private static string JoinSerialKeys(string keys)
        {
            if (string.IsNullOrEmpty(keys)) return string.Empty;
            var valid = keys.Split(',')
                            .Select(k => k.Trim().Trim('\'').Trim())
                            .Where(k => { Guid g; return Guid.TryParse(k, out g); });
            return string.Join("','", valid);
        }
        #endregion

        /// <summary>
        /// Returns the open reader rather than materialized rows, so the caller owns the reader and
        /// must read and close it.
        /// </summary>
        public DbDataReader Search(DateTime BDateTime, DateTime EDateTime, string mUserKey)
        {
            var tableName = "log_unshutdown_computer";
            var tb1 = "tb1";
            var columns = new[]
            {
               "smartping_datetime",
               "belbetra_serial",
               "computername",
               "custodian",
               "custodian_org",
               "loginid",
               "org_key",
            };
            // The range filter runs on the 8-character date of tb2, so BDateTime and EDateTime
            // select whole days, both inclusive, and their time of day is ignored.
            var tb2Index = "tb2.smartping_date";
            var orgAuth = SecurityBase.org_auth(mUserKey, false, tb1, "org_key");
            var startTime = DateTime.Now;

            string mSQL = string.Empty;
            mSQL += string.Format(@" SELECT tb1.serial, tb1.smartping_datetime, tb1.belbetra_serial, tb1.computername, tb1.custodian, tb1.custodian_org, tb1.loginid, tb1.org_key, tb1.ip, tb1.organization_name, tb1.userid ");
            mSQL += string.Format(@" FROM ( SELECT serial, smartping_datetime, belbetra_serial, computername, custodian, custodian_org, loginid, org_key, ip, organization_name, userid, ");
            // tb1_Index is the full ping text followed by the computer name. SQL Server joins
            // strings with +, and other providers use CONCAT.
            mSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ? string.Format(@" (smartping_datetime+computername) AS tb1_Index  ") : string.Format(@" CONCAT(smartping_datetime,computername) AS tb1_Index  ");
            mSQL += string.Format(@" FROM {0} )tb1  ", tableName);
            // tb2 groups rows by computer and day and builds the same kind of key from the day,
            // that day's latest time and the computer name. Joining tb1_Index to tb2_Index
            // therefore keeps each computer's last ping per day: with pings at 083000 and 174500
            // on one day, only the 174500 row survives. This works only when smartping_datetime is
            // an 8-character date followed by a 6-character time, as the SUBSTRING calls assume.
            mSQL += string.Format(@" INNER JOIN( SELECT tmp1.smartping_date,MAX(tmp1.smartping_time) AS LastUnshutdownTime, tmp1.computername,  ");
            mSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ? string.Format(@" (tmp1.smartping_date+MAX(tmp1.smartping_time)+tmp1.computername) AS tb2_Index ") : string.Format(@" CONCAT(tmp1.smartping_date,MAX(tmp1.smartping_time),tmp1.computername) AS tb2_Index ");
            mSQL += string.Format(@" FROM ( SELECT	serial,smartping_datetime, SUBSTRING(smartping_datetime, 1,8) AS smartping_date,  ");
            mSQL += string.Format(@" SUBSTRING(smartping_datetime, 9,6) AS smartping_time, belbetra_serial, computername,   ");
            mSQL += string.Format(@" custodian, custodian_org, loginid, org_key  ");
            mSQL += string.Format(@" FROM {0} )tmp1 ", tableName);
            // The IN subquery over the same table drops rows whose belbetra_serial is NULL,
            // because NULL never matches IN.
            mSQL += string.Format(@" WHERE tmp1.belbetra_serial in (SELECT distinct belbetra_serial FROM {0}) ", tableName);
            mSQL += string.Format(@" GROUP BY tmp1.computername, tmp1.smartping_date )tb2 ON tb1.tb1_Index = tb2.tb2_Index ");
            mSQL += string.Format(@" WHERE {0} <> '' AND {0} IS NOT NULL AND {0} BETWEEN '{1}' AND '{2}' ", 
                                    tb2Index, BDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), 
                                    EDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            // The org_auth fragment was built for alias tb1 and column org_key. It is appended
            // after the date condition, so it continues this WHERE clause.
            mSQL += orgAuth;
            mSQL += string.Format(@" ORDER BY tb1.smartping_datetime ");

            var sqlCmd = conn.GetSqlStringCommond(mSQL);

            var mDR = conn.ExecuteReader(sqlCmd);
            // Timing is recorded once the reader is open, so it covers building and executing the
            // query but not the caller's reading.
            TraceTime("ITConsole", $"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}", startTime, false);
            return mDR;
        }

        /// <summary>
        /// Runs the same last-ping-per-day query and returns rows starRowNum to endRowNum (1-based,
        /// both inclusive) as unshutdown_audit_log objects. Each property is filled from the result
        /// column with the same name.
        /// </summary>
        public List<unshutdown_audit_log> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            var tb1 = "tb1";
            var columns = new[]
            {
               "smartping_datetime",
               "belbetra_serial",
               "computername",
               "custodian",
               "custodian_org",
               "loginid",
               "org_key",
            };
            var orgAuth = SecurityBase.org_auth(mUserKey, false, tb1, "org_key");
            var startTime = DateTime.Now;
            string mSQL = string.Empty;
            // Unlike the reader overload, this range is on the full tb1 timestamp: it runs from
            // BDateTime's day plus 000000 to EDateTime's day plus 235959, compared as strings, so
            // whole days are included. An empty or NULL custodian_org is replaced by the localized
            // PCLIST_DEPARTMENT text.
            mSQL = string.Format(@"
    SELECT tb1.serial, tb1.smartping_datetime, tb1.belbetra_serial, tb1.computername, tb1.custodian, 
           tb1.loginid, tb1.org_key, tb1.ip, tb1.organization_name, tb1.userid,  
           CASE WHEN (tb1.custodian_org = '' OR tb1.custodian_org IS NULL) THEN N'{0}' ELSE tb1.custodian_org END AS custodian_org  
      FROM ( SELECT serial, smartping_datetime, belbetra_serial, computername, custodian, custodian_org, loginid, org_key, 
                    ip, organization_name, userid, {1} AS tb1_Index   
               FROM log_unshutdown_computer )tb1   
INNER JOIN ( SELECT tmp1.smartping_date, MAX(tmp1.smartping_time) AS LastUnshutdownTime, tmp1.computername, {2} AS tb2_Index  
               FROM (   SELECT serial,smartping_datetime, SUBSTRING(smartping_datetime, 1,8) AS smartping_date,   
                               SUBSTRING(smartping_datetime, 9,6) AS smartping_time, belbetra_serial, computername,    
                               custodian, custodian_org, loginid, org_key   
                          FROM log_unshutdown_computer )tmp1  
                         WHERE tmp1.belbetra_serial in (SELECT distinct belbetra_serial FROM log_unshutdown_computer)  
                      GROUP BY tmp1.computername, tmp1.smartping_date )tb2 ON tb1.tb1_Index = tb2.tb2_Index  
     WHERE tb1.smartping_datetime BETWEEN '{3}' AND '{4}' 
           {5}
  ORDER BY tb1.smartping_datetime; ",
                                    (mLng).getString("PCLIST_DEPARTMENT", "未歸屬組織"),
                                    ConnectionManager.ProviderNameString == "System.Data.SqlClient" ? string.Format(@"(smartping_datetime + computername)") : string.Format(@"CONCAT(smartping_datetime, computername)"),
                                    ConnectionManager.ProviderNameString == "System.Data.SqlClient" ? string.Format(@"(tmp1.smartping_date + MAX(tmp1.smartping_time) + tmp1.computername)") : string.Format(@"(CONCAT(tmp1.smartping_date, MAX(tmp1.smartping_time), tmp1.computername))"),
                                    BDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + "000000",
                                    EDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + "235959",
                                    orgAuth
                                );

            var mResult = new List<unshutdown_audit_log>();
            using (var sqlCmd = conn.GetSqlStringCommond(mSQL))
            {
                var mDR = conn.ExecuteReader(sqlCmd);
                int i = 1;
                // Breaking out of the loop early leaves rows unread. The finally block cancels the
                // command before closing the reader, so the close need not read through those
                // rows, and it also runs if mapping throws.
                try
                {
                    var mDict = new Dictionary<string, int>();
                    var properties = typeof(unshutdown_audit_log).GetProperties();
                    // Column ordinals are looked up once per property. GetOrdinal throws for a
                    // name the result set lacks, and the empty catch keeps such properties out of
                    // mDict, so they stay at their defaults.
                    Array.ForEach(properties, p =>
                    {
                        try
                        {
                            int index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception)
                        {
                        }
                    });
                    while (mDR.Read())
                    {
                        // i counts every row read, starting at 1, and rows before starRowNum are
                        // skipped. Example: with starRowNum 11 and endRowNum 20, rows 1 to 10 are
                        // skipped and row 11 is added as i becomes 12. After row 20 is added, i is
                        // 21, which exceeds 20 and ends the loop, giving 10 objects.
                        if (starRowNum <= i++)
                        {
                            unshutdown_audit_log mData = new unshutdown_audit_log();
                            Array.ForEach(properties, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var value = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, value);
                                }
                            });
                            mResult.Add(mData);
                            if (i > endRowNum) break;
                        }
                    }
                }
                finally { sqlCmd.Cancel(); mDR.Close(); }
            }
            return mResult;
        }

        /// <summary>
        /// The Obsolete attribute with true makes every call a compile error, so Search is the
        /// usable entry point. The body builds a ROW_NUMBER paging query and sets the key
        /// expression only for the MSSQL and MySQL providers.
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<unshutdown_audit_log> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            var tableName = "files_audit_log";
            var columns = new[]
            {
               "loginid", "ip",  
               "rule_name", "audit_type", "audit_action",
               "audit_mode", "audit_value", "affect_file",  
               "affect_filepath", "affectuser", "extstorname", "extstorusbid",
               "affect_date", "affect_time",
            };
            var tb1Index = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                tb1Index = string.Format("({0} + {1})", "affect_date", "affect_time");
            }
            else if (DBProvider.MySQL.Equals(ConnectionManager.ProviderName))
            {
                tb1Index = string.Format("(CONCAT({0}, {1}))", "affect_date", "affect_time");
            }
            var orgAuth = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, tableName, "org_key", sgo);
            var startTime = DateTime.Now;
            string mSQL = string.Empty;
            mSQL += "SELECT";
            mSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            mSQL += " CASE";
            mSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            mSQL += " ELSE organization_name";
            mSQL += " END AS organization_name,";
            mSQL += " CASE";
            mSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            mSQL += " ELSE custodian_org";
            mSQL += " END AS custodian_org,";
            mSQL += string.Format(" {0}", string.Join(",", columns));
            mSQL += " FROM (";
            mSQL += " SELECT";
            mSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", tb1Index);
            mSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            mSQL += string.Format(" {0}", string.Join(",", columns));
            mSQL += string.Format(" FROM {0}", tableName);
            mSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'"
                                                                                              , tb1Index
                                                                                              , BDateTime.FormatString(ExtensionMethods.DateTimeStringFormat.Date8)
                                                                                              , EDateTime.FormatString(ExtensionMethods.DateTimeStringFormat.Date8));
            mSQL += orgAuth;
            mSQL += ") AS mDT1";
            mSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            return conn.GetDataReader<unshutdown_audit_log>(mSQL);
        }

        #region 記憶體內搜尋與過濾
        /// <summary>
        /// 記憶體內搜尋與過濾
        /// </summary>
        /// <param name="mKeyWord"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public List<unshutdown_audit_log> FilterData(string mKeyWord, List<unshutdown_audit_log> source, List<unshutdown_audit_log> destination)
        {
            var startTime = DateTime.Now;
            var mResult = source;
            // With a null or empty keyword no filtering happens, and mResult is the source list
            // itself, not a copy.
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // source is locked while it is enumerated, which guards it only against code that
                // locks the same list. A record is kept when any listed field contains the
                // keyword, compared case-insensitively under the invariant culture.
                lock (source)
                {
                    mResult = source
                            .Where(pv => pv.computername.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)            
                                      || pv.smartping_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.smartping_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    )
                            .ToList();
                }
            }
            // When destination is given, it is cleared and refilled under its own lock, so code
            // that also locks it sees either the old contents or the new contents, never a mix.
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(mResult);
                }
            }
            return mResult;
        }
        #endregion
    }
}
