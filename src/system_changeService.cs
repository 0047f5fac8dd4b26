/*
 * Reads, moves and deletes rows of the system_change table through the inherited conn object. A
 * keyword lookup returns a DataTable. GetSystemChangeLog loads chosen keys into entities with
 * NULLs turned into empty strings. Search streams a date-ranged, sorted result, keeps a row
 * window, then swaps each change_type for localized text, and FilterData narrows such a list in
 * memory. Multi-key operations take one string of keys joined by the quote-comma-quote separator
 * that QuoteKeyList splits and escapes.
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
    public class system_changeService : BaseService
    {
        public system_changeService() : base()
        {

        }

        /// <summary>
        /// column is bracket-quoted and the keyword is bound as a percent-wrapped parameter for a
        /// substring match, with the newest rows first. orgAuth is inserted verbatim before ORDER
        /// BY, so it must be empty or a fragment that continues the WHERE clause.
        /// </summary>
        public DataTable GetSystemChangeLogs(string column, string keyWord, string orgAuth)
        {
            SqlCommand cmd = new SqlCommand(string.Format(@"select system_change_key,computer_guid,userid,computer_name,loginid,organization_name,
                            org_key,change_type,old_resource,new_resource,audit_date,audit_time 
                            from system_change where {0} like @keyWord " + orgAuth + " order by (audit_date+audit_time) desc", new SqlCommandBuilder().QuoteIdentifier(column)));

            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Returns one entity per matching key, in the order the rows come back. Keys with no row
        /// are simply absent, and a key list that matches nothing gives an empty list.
        /// </summary>
        public IList<BelbeTra.Entity.system_change> GetSystemChangeLog(string changeKeys, Trans tran)
        {
            IList<BelbeTra.Entity.system_change> list = new List<BelbeTra.Entity.system_change>();
            // ISNULL turns each NULL column other than the key into an empty string, so every
            // field copied below arrives as text. changeKeys is a quote-comma-quote joined list
            // escaped by QuoteKeyList. Properties not named in this column list stay unset on the
            // entities.
            string cmdText = string.Format(@"select system_change_key, ISNULL(computer_guid,'') computer_guid, ISNULL(userid,'') userid,
                        ISNULL(computer_name,'') computer_name, ISNULL(loginid,'') loginid,
                        ISNULL(organization_name,'') organization_name, ISNULL(org_key,'') org_key,
                        ISNULL(change_type,'') change_type, ISNULL(old_resource,'') old_resource,
                        ISNULL(new_resource,'') new_resource, ISNULL(audit_date,'') audit_date, ISNULL(audit_time,'') audit_time,
                        ISNULL(is_sent,'') is_sent from system_change where system_change_key in ('{0}') ", QuoteKeyList(changeKeys));
            foreach (DataRow dr in conn.GetDataTable(cmdText).Rows)
            {
                BelbeTra.Entity.system_change item = new BelbeTra.Entity.system_change();
                item.audit_date = dr["audit_date"].ToString();
                item.audit_time = dr["audit_time"].ToString();
                item.change_type = dr["change_type"].ToString();
                item.computer_guid = dr["computer_guid"].ToString();
                item.computer_name = dr["computer_name"].ToString();
                item.is_sent = dr["is_sent"].ToString();
                item.loginid = dr["loginid"].ToString();
                item.new_resource = dr["new_resource"].ToString();
                item.old_resource = dr["old_resource"].ToString();
                item.organization_name = dr["organization_name"].ToString();
                item.org_key = dr["org_key"].ToString();
                item.userid = dr["userid"].ToString();
                item.system_change_key = dr["system_change_key"].ToString();
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Builds the same per-key DELETE batch as the audit log service, but hands tran to
        /// ExecuteNonQuery so the batch can run inside the caller's transaction.
        /// </summary>
        public int Delete(IList<object> list, Trans tran)
        {
            string cmdText = "";
            foreach (object item in list)
            {
                // Single quotes are doubled, so a key O'B becomes the literal 'O''B'.
                cmdText += string.Format("delete from system_change where system_change_key='{0}'; ", item.ToString().Replace("'", "''"));
            }

            return conn.ExecuteNonQuery(cmdText, tran);
        }

        /// <summary>
        /// Reads system_change rows for the day range, sorted by audit_date, audit_time and key,
        /// and keeps rows starRowNum through endRowNum counted from 1. change_type is localized
        /// last. Rows before the window are skipped on the client, so a late window still reads
        /// every earlier row.
        /// </summary>
        public List<system_change> Search(DateTime BDateTime, DateTime EDateTime
            , long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {

            string tableName = "system_change";

            var columns = new string[] {
                "loginid",      "change_type",  "old_resource",  "new_resource",
                "is_sent",      "devicename",   "usbid",  
                "audit_date",   "audit_time"
            };

            var whereColumnDateTime = "audit_date";

            // The organization condition is appended to the inner WHERE after the change_type
            // test, so it must be empty or begin with a connector such as AND.
            string mBindOrgSQL = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, tableName, "org_key", sgo);

            var startTime = DateTime.Now;
            string sql = string.Empty;

            sql += "SELECT";
            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql += string.Format(" CASE");
            // Blank org_key and blank or NULL custodian_org show the PCLIST_DEPARTMENT text from
            // mLng, with the built-in string as fallback.
            sql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += string.Format(" ELSE organization_name");
            sql += string.Format(" END AS organization_name,");
            sql += string.Format(" CASE");
            sql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql += string.Format(" ELSE custodian_org");
            sql += string.Format(" END AS custodian_org,");
            sql += string.Format(" {0}", string.Join(",", columns));

            sql += string.Format(" FROM (");
            sql += string.Format(" SELECT");

            //不要加排序條件

            sql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", tableName);
            sql += string.Format(" {0}", string.Join(",", columns));
            sql += string.Format(" FROM {0}", tableName);

            // Dates compare as fixed-width yyyyMMdd strings, so the time of day in both bounds is
            // dropped and the whole end day is included.
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", whereColumnDateTime, BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

            // Rows whose change_type is exactly Memory Free or HDD Free never reach the result,
            // whatever window is asked for.
            sql += string.Format(" AND change_type <> 'Memory Free' AND change_type <> 'HDD Free'");

            sql += mBindOrgSQL;
            sql += string.Format(") AS mDT1");
            // The sort sits on the outer query only. The key as last sort column breaks ties
            // between rows with the same date and time, so a given window returns the same rows on
            // repeated calls over unchanged data.
            sql += string.Format(" ORDER BY audit_date, audit_time, {0}_key", tableName);

            List<system_change> list = new List<system_change>();
            using (DbCommand cmd = this.conn.GetSqlStringCommond(sql))
            {
                DbDataReader mDR = this.conn.ExecuteReader(cmd);
                Int32 index = 1;
                try
                {
                    Dictionary<string, Int32> mDict = new Dictionary<string, int>();
                    PropertyInfo[] mPI = typeof(system_change).GetProperties();
                    // Maps each property name to its column ordinal once. Properties with no
                    // matching column make GetOrdinal throw, are skipped by the empty catch, and
                    // keep their defaults.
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
                        // With starRowNum 1 and endRowNum 50, every row from the first is added
                        // until index passes 50 after the fiftieth row. A starRowNum past the last
                        // row yields an empty list.
                        if (starRowNum <= index++)
                        {
                            var mData = new system_change();
                            Array.ForEach<PropertyInfo>(mPI, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    Object mValue = mDR.GetValue(mDict[p.Name]);
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, mValue);
                                }
                            });

                            list.Add(mData);

                            if (index > endRowNum)
                                break;
                        }
                    }
                }
                finally
                {
                    // Cancelling before Close lets the reader shut after an early break without
                    // pulling the rows still pending; finally runs this even when mapping throws.
                    cmd.Cancel();
                    mDR.Close();
                }
            }

            // This runs after sorting and paging, which both used the raw change_type. The lookup
            // key is SYSTEM_CHANGE_CHANGETYPE_ plus the value with spaces removed and upper-cased,
            // so Usb Plug becomes SYSTEM_CHANGE_CHANGETYPE_USBPLUG, and the raw value is the
            // fallback. A later FilterData over this list matches the localized text.
            list.ForEach(p =>
            {
                p.change_type = mLng.getString(string.Format("SYSTEM_CHANGE_CHANGETYPE_{0}", p.change_type.Replace(" ", String.Empty).ToUpper()), p.change_type);
            });

            return list;
        }

        #region SearchBySQLPageList 這支只能在 MSSQL 跑, 請使用 Search

        /// <summary>
        /// Marked Obsolete with the error flag set, so any call fails to compile and Search is the
        /// usable path. Paging happens in SQL through ROW_NUMBER over the joined date and time,
        /// ascending.
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<system_change> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime
            , long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {

            string tableName = "system_change";

            var columns = new string[] {
                "loginid",      "change_type",  "old_resource",  "new_resource",
                "is_sent",      "devicename",   "usbid",  
                "audit_date",   "audit_time"
            };

            string whereColumnDateTime = string.Empty;

            // Date and time text is joined with CONCAT on MySQL and with the + operator on SQLite
            // and every other provider.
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

            // Here the bounds are 14-digit yyyyMMddHHmmss strings, so the time of day in BDateTime
            // and EDateTime does narrow the range. Unlike Search, this query does not exclude the
            // Memory Free and HDD Free rows.
            sql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", whereColumnDateTime, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sql += mBindOrgSQL;

            sql += string.Format(") AS mDT1");

            // RowNum BETWEEN is inclusive, so 11 and 20 keep ten rows.
            sql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            var result = this.conn.GetDataReader<system_change>(sql);

            return result;
        }

        #endregion SearchBySQLPageList

        /// <summary>
        /// Returns source itself for a null or empty keyword. Otherwise it returns a new list of
        /// the entities where any of eleven text fields contains the keyword, case-insensitively
        /// under the invariant culture. source is locked during the scan. A non-null destination is
        /// cleared and refilled with the result under its own lock.
        /// </summary>
        public List<system_change> FilterData(string mKeyWord
            , List<system_change> source
            , List<system_change> destination)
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
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(data);
                }

            return data;
        }

        /// <summary>
        /// Sends, in one command, an INSERT that copies the chosen rows into system_change_history
        /// and then a DELETE of the same keys. The insert has to come first because the delete
        /// removes the rows it reads. Because it selects system_change.* with no column list,
        /// system_change_history needs the same column count and order as system_change.
        /// </summary>
        public int Transfor_system_change(string system_change_keys, out string errMsg)
        {
            string cmdText = string.Format(@"insert into system_change_history 
             select system_change.* from system_change where system_change_key in ('{0}') ; 
             delete from system_change where system_change_key in ('{0}');", QuoteKeyList(system_change_keys));

            BelbeTraLibrary.Commons.Result mRes = this.conn.ExcuteSQLWithResult(cmdText);
            errMsg = mRes.Value;
            return mRes.iValue;
        }

        /// <summary>
        /// Deletes every row whose key is in the joined key string; errMsg and the returned number
        /// come from the Result of ExcuteSQLWithResult.
        /// </summary>
        public int DeleteSystem_changes(string system_change_keys, out string errMsg)
        {
            string cmdText = string.Format("delete from system_change where system_change_key in ('{0}') ", QuoteKeyList(system_change_keys));
            BelbeTraLibrary.Commons.Result mRes = this.conn.ExcuteSQLWithResult(cmdText);
            errMsg = mRes.Value;
            return mRes.iValue;
        }

        /// <summary>
        /// Splits on the quote-comma-quote separator, doubles single quotes inside each key, and
        /// rejoins; the input a','b ends up as ('a','b') in the IN list. Null gives an empty string
        /// rather than an exception.
        /// </summary>
        private static string QuoteKeyList(string keys)
        {
            if (keys == null)
                return string.Empty;
            return string.Join("','", keys.Split(new[] { "','" }, StringSplitOptions.None).Select(k => k.Replace("'", "''")));
        }
    }
}
