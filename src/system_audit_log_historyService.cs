/*
 * Reads and deletes rows of the system_audit_log_history table, running its SQL through the
 * inherited conn object. A keyword lookup returns a DataTable. A date-range Search streams rows,
 * maps columns onto entity properties by name, and keeps only a requested row window. FilterData
 * then narrows an already loaded list in memory and can copy the result into a shared list under a
 * lock. Deletion takes either a list of key objects or one string of keys joined by the
 * quote-comma-quote separator that QuoteKeyList expects.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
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
    public class system_audit_log_historyService : BaseService
    {
        public system_audit_log_historyService() : base()
        {

        }

        public DataTable GetSystemAuditLogHistorys(string column, string keyWord, string strOrgAuth)
        {
            SqlCommand cmd = new SqlCommand(string.Format(@"select system_audit_log_history_key,computer_guid,userid,computer_name,login_id,organization_name,
                            org_key,audit_date,audit_time,ip_address from system_audit_log_history 
                            where {0} like @keyWord " + strOrgAuth + " order by (audit_date+audit_time) desc", new SqlCommandBuilder().QuoteIdentifier(column)));

            // Wrapping the keyword in percent signs makes this a substring match: a keyword abc
            // becomes %abc% and matches any value containing abc.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Builds one batch with a separate DELETE per key and sends it in a single ExecuteNonQuery
        /// call, so the returned number is whatever that call reports for the whole batch.
        /// </summary>
        public int Delete(IList<object> list)
        {
            string cmdText = "";
            foreach (object item in list)
            {
                // Doubling single quotes keeps each key inside its literal: a key O'B is written
                // as 'O''B'.
                cmdText += string.Format("delete from system_audit_log_history where system_audit_log_history_key='{0}'; ", item.ToString().Replace("'", "''"));
            }

            return conn.ExecuteNonQuery(cmdText);
        }

        /// <summary>
        /// Returns the rows whose audit_date lies in the day range, keeping only those numbered
        /// starRowNum through endRowNum, counted from 1 in the order the reader yields them. Paging
        /// happens on the client, so every row before the window is still read and discarded. Both
        /// SELECT levels carry the same columns; the outer level only replaces blank organization
        /// fields with a localized label.
        /// </summary>
        public List<system_audit_log_history> Search(DateTime BDateTime, DateTime EDateTime
            , long starRowNum, long endRowNum, String mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {

            string tableName = "system_audit_log_history";

            var columns = new string[] {
                "login_id",      "ip_address",    "audit_date",  "audit_time"
            };

            var whereColumnDateTime = "audit_date";

            // The organization condition for mUserKey is appended inside the inner WHERE, after
            // the date test, so it must be empty or a fragment that starts with a connector such
            // as AND.
            string mBindOrgSQL = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, tableName, "org_key", sgo);

            var startTime = DateTime.Now;
            string sql = string.Empty;

            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql += string.Format(" CASE");
            // An empty org_key shows the PCLIST_DEPARTMENT text from mLng instead of the stored
            // name, with the built-in string as fallback; custodian_org below also treats NULL as
            // blank.
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += string.Format(" ELSE organization_name");
            sql += string.Format(" END AS organization_name,");
            sql += string.Format(" CASE");
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += string.Format(" ELSE custodian_org");
            sql += string.Format(" END AS custodian_org,");
            sql += string.Format(" {0}", string.Join(",", columns));

            sql += string.Format(" FROM (");
            sql += string.Format(" SELECT");

            //不要加排序條件

            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            sql += string.Format(" {0}", string.Join(",", columns));
            sql += string.Format(" FROM {0}", tableName);

            // Dates are compared as yyyyMMdd strings, which sort like the dates they stand for
            // because the width is fixed. The time of day in BDateTime and EDateTime is dropped,
            // so any moment on the end day becomes that day's eight-digit string and the whole end
            // day is included. Blank and NULL dates are excluded first.
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", whereColumnDateTime, BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            sql += mBindOrgSQL;
            sql += string.Format(") AS mDT1");

            List<system_audit_log_history> list = new List<system_audit_log_history>();
            using (DbCommand cmd = this.conn.GetSqlStringCommond(sql))
            {
                DbDataReader mDR = this.conn.ExecuteReader(cmd);
                Int32 index = 1;
                try
                {
                    Dictionary<string, Int32> mDict = new Dictionary<string, int>();
                    PropertyInfo[] mPI = typeof(system_audit_log_history).GetProperties();
                    // Builds the property-to-column map once, before any row is read. GetOrdinal
                    // throws for a name the result set lacks, and the empty catch leaves that
                    // property out, so it keeps its default value in every entity.
                    Array.ForEach<PropertyInfo>(mPI, p =>
                    {
                        try
                        {
                            int order = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, order);
                        }
                        catch (Exception)
                        {

                        }
                    });

                    while (mDR.Read())
                    {
                        // Before the increment, index holds the 1-based number of the row just
                        // read. With starRowNum 11 and endRowNum 20, rows 1 to 10 are skipped and
                        // rows 11 to 20 are added. After row 20, index is 21, which stops the loop
                        // with 10 entities. A starRowNum of 1 or less starts at the first row.
                        if (starRowNum <= index++)
                        {
                            var mData = new system_audit_log_history();
                            Array.ForEach<PropertyInfo>(mPI, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    Object mValue = mDR.GetValue(mDict[p.Name]);
                                    // Each mapped value is handed to the library helper, which
                                    // sets it on the new entity.
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, mValue);
                                }
                            });

                            list.Add(mData);

                            // The stop check runs only after an add, so an endRowNum below
                            // starRowNum still returns the single row at starRowNum.
                            if (index > endRowNum)
                                break;
                        }
                    }
                }
                finally
                {
                    // The reader is closed in finally even when mapping throws. Cancelling the
                    // command first lets it close after an early break without fetching the rows
                    // still pending on the server.
                    cmd.Cancel();
                    mDR.Close();
                }
            }
            return list;
        }

        #region SearchBySQLPageList 這支只能在 MSSQL 跑, 請使用 Search

        /// <summary>
        /// Marked Obsolete with the error flag set, so any call to it fails to compile; Search is
        /// the usable path. It pages in SQL rather than on the client, numbering rows with
        /// ROW_NUMBER over the joined audit_date and audit_time.
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<system_audit_log_history> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime
            , long starRowNum, long endRowNum, String mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {

            string tableName = "system_audit_log_history";

            var columns = new string[] {
                "login_id",      "ip_address",    "audit_date",  "audit_time"
            };

            string whereColumnDateTime = string.Empty;

            // Picks how date and time text are joined: CONCAT for MySQL, and the + operator for
            // SQLite and every other provider.
            if (BelbeTraLibrary.Enums.DBProvider.SQLite.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                whereColumnDateTime = string.Format("({0} + {1})", "audit_date", "audit_time");
            }
            else if (BelbeTraLibrary.Enums.DBProvider.MySQL.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                whereColumnDateTime = string.Format("(CONCAT({0}, {1}))", "audit_date", "audit_time");
            }
            else
            {
                whereColumnDateTime = string.Format("({0} + {1})", "audit_date", "audit_time");
            }

            string mBindOrgSQL = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, tableName, "org_key", sgo);

            var startTime = DateTime.Now;
            string sql = string.Empty;

            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql += string.Format(" CASE");
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += string.Format(" ELSE organization_name");
            sql += string.Format(" END AS organization_name,");
            sql += string.Format(" CASE");
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += string.Format(" ELSE custodian_org");
            sql += string.Format(" END AS custodian_org,");
            sql += string.Format(" {0}", string.Join(",", columns));

            sql += string.Format(" FROM (");
            sql += string.Format(" SELECT");
            sql += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", whereColumnDateTime);
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            sql += string.Format(" {0}", string.Join(",", columns));
            sql += string.Format(" FROM {0}", tableName);

            // Unlike Search, this range includes the time: both bounds are 14-digit yyyyMMddHHmmss
            // strings compared against the joined date and time.
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", whereColumnDateTime, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sql += mBindOrgSQL;

            sql += string.Format(") AS mDT1");

            // Both ends are included, so starRowNum 11 and endRowNum 20 keep rows 11 through 20.
            sql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            var result = this.conn.GetDataReader<system_audit_log_history>(sql);

            return result;
        }

        #endregion SearchBySQLPageList

        /// <summary>
        /// Returns source itself when mKeyWord is null or empty. Otherwise it returns a new list of
        /// the entities where any of seven text fields contains the keyword, ignoring case under
        /// the invariant culture. source is locked while it is scanned. When destination is given,
        /// its contents are replaced by the result under its own lock, so code that locks the same
        /// list sees either the old set or the new one.
        /// </summary>
        public List<system_audit_log_history> FilterData(string mKeyWord
            , List<system_audit_log_history> source
            , List<system_audit_log_history> destination)
        {
            var startTime = DateTime.Now;
            var data = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    data = source.Where(pv =>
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

            if (destination != null)
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(data);
                }

            return data;
        }

        /// <summary>
        /// Deletes every row whose key appears in sysem_audit_log_history_key, a string of several
        /// keys joined by the quote-comma-quote separator, so the IN list receives them as separate
        /// literals. errMsg and the return value come straight from the Result produced by
        /// ExcuteSQLWithResult.
        /// </summary>
        public int Deletesysem_audit_log_history(string sysem_audit_log_history_key, out string errMsg)
        {
            string cmdText = string.Format("delete from system_audit_log_history where system_audit_log_history_key IN ('{0}'); ", QuoteKeyList(sysem_audit_log_history_key));

            BelbeTraLibrary.Commons.Result mRes = this.conn.ExcuteSQLWithResult(cmdText);
            errMsg = mRes.Value;
            return mRes.iValue;
        }

        /// <summary>
        /// Splits on the quote-comma-quote separator, doubles any single quote left inside a key,
        /// and rejoins the pieces with the same separator; the caller's outer quotes close the
        /// first and last literal. The input a','b gives the IN list ('a','b'). A null input yields
        /// an empty string instead of an exception.
        /// </summary>
        private static string QuoteKeyList(string keys)
        {
            if (keys == null)
                return string.Empty;
            return string.Join("','", keys.Split(new[] { "','" }, StringSplitOptions.None).Select(k => k.Replace("'", "''")));
        }
    }
}
