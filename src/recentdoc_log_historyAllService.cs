/*
 * Reads recent-document log history rows for a time window and the caller's organizations, pages
 * and keyword-filters them for display, and deletes rows by serial. Search builds one SQL query in
 * two levels. The inner select filters recentlylog_history by filetime and organization. The outer
 * select fills missing organization names with a localized label. Each row is then copied onto
 * recentdoc_log_history_All by matching column names to property names. FilterData works on the
 * list Search returns and can copy its result into a shared list under a lock, while DelLog builds
 * its IN list through ToSqlInList.
 */
namespace BelbeTra.BLL
{
    using BelbeTra.Entity;
    using BelbeTraLibrary;
    using BelbeTraLibrary.Commons;
    using BelbeTraLibrary.ExtensionMethods;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    public class recentdoc_log_historyAllService : BaseService
    {

        /// <summary>
        /// 取得符合查詢範圍的資料
        /// </summary>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public List<recentdoc_log_history_All> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey
                                                , security_group_organizationService sgo
                                                , Languages mLng)
        {
            // tableName only names the key column recentdoc_log_history_key; the rows themselves
            // come from recentlylog_history.
            string tableName = "recentdoc_log_history";
            // field1 and field2 are written into both the inner and outer select lists, so a
            // column added here passes through both levels unchanged.
            string[] field1 = new string[]
            {
                "loginid",
                "filename",
                "filetime"
            };
            string[] field2 = new string[]
            {
                "computername"
            };
            //是否要加上時間過濾
            string strWhereCondition = "filetime";


            // The organization restriction for mUserKey, built on alias rdl and column org_key, is
            // appended right after the time filter, so it has to be a fragment that continues that
            // WHERE clause.
            string orgCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "rdl", "org_key", sgo);

            #region MyRegion
            string sql1 = string.Empty;
            sql1 += "SELECT";
            sql1 += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql1 += " CASE";
            // The inner query selects org_key as '', so this CASE always replaces
            // organization_name with the localized unassigned-organization label.
            sql1 += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql1 += " ELSE organization_name";
            sql1 += " END AS organization_name,";
            sql1 += " CASE";
            // custodian_org comes from the table; null or empty values get the same localized
            // label, and any other value passes through.
            sql1 += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql1 += " ELSE custodian_org";
            sql1 += " END AS custodian_org,";
            sql1 += string.Format(" {0},", string.Join(",", field1));
            sql1 += string.Format(" {0}", string.Join(",", field2));
            sql1 += " FROM (";
            sql1 += " SELECT";
            sql1 += string.Format(" rdl.serial AS {0}_key, rdl.computer_guid, '' AS computer_name, '' AS org_key, '' AS userid, '' AS organization_name, rdl.custodian, rdl.custodian_org,", tableName);
            sql1 += string.Format(" {0},", string.Join(",", field1));
            sql1 += string.Format(" {0}", string.Join(",", field2));
            sql1 += string.Format(" FROM {0} AS rdl", "recentlylog_history");
            sql1 += string.Format(" LEFT JOIN belbetra AS st ON st.serial = rdl.belbetra_serial", tableName);
            // Both bounds are fourteen-digit yyyyMMddHHmmss strings, so string order matches time
            // order and BETWEEN includes both ends; rows with an empty or null filetime are
            // excluded first.
            sql1 += string.Format(@" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'"
                                     , strWhereCondition
                                     , BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                     , EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sql1 += orgCondition;
            sql1 += ") AS mDT1";
            #endregion

            List<recentdoc_log_history_All> mRS = new List<recentdoc_log_history_All>();
            using (var mCmd = conn.GetSqlStringCommond(sql1))
            {
                // The reader is opened outside the try, so if ExecuteReader throws there is
                // nothing for the finally block to close.
                var mDR = conn.ExecuteReader(mCmd);
                int row = 1;
                try
                {
                    // mCol maps each property name to its column ordinal; the lookup is done once,
                    // not for each row.
                    var mCol = new Dictionary<string, int>();
                    var fields = typeof(recentdoc_log_history_All).GetProperties();
                    Array.ForEach(fields, p =>
                    {
                        try
                        {
                            // GetOrdinal throws when no column has this name; the catch swallows
                            // it, so the property is left out of mCol and keeps its default value
                            // on every row.
                            int mOrdinal = mDR.GetOrdinal(p.Name);
                            mCol.Add(p.Name, mOrdinal);
                        }
                        catch (Exception)
                        {
                            ;
                        }
                    });

                    while (mDR.Read())
                    {
                        // row is the one-based number of the row just read, compared before it is
                        // incremented, so rows below starRowNum are read and thrown away here
                        // rather than skipped in SQL. With starRowNum 11 and endRowNum 20, rows 1
                        // to 10 are skipped and rows 11 to 20 are added. After row 20 is added,
                        // row becomes 21, and the loop stops with ten items.
                        if (starRowNum <= row++)
                        {
                            var mData = new recentdoc_log_history_All();
                            Array.ForEach(fields, p =>
                            {
                                if (mCol.ContainsKey(p.Name))
                                {
                                    // The raw reader value is handed to
                                    // Utility.SetPropertyInfoValue, so any conversion, including
                                    // of DBNull, happens there.
                                    var val = mDR.GetValue(mCol[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, val);
                                }
                            });
                            mRS.Add(mData);
                            // row already holds the next row number here. If endRowNum is below
                            // starRowNum, the first kept row is still added before the loop stops,
                            // so the result holds one item.
                            if (row > endRowNum)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader is closed, so Close does not have
                    // to run through rows left unread after the early break.
                    mCmd.Cancel();
                    mDR.Close();
                }

            }

            return mRS;
        }
        /// <summary>
        /// 取得符合查詢範圍的資料  BySQLPageList1 for 1500萬筆資料
        /// </summary>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<recentdoc_log_history_All> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey
                                                , security_group_organizationService sgo
                                                , Languages mLng)
        {
            // Marking the method Obsolete with error set to true makes every call to it a compile
            // error. Apart from paging, its query repeats Search.
            string tableName = "recentdoc_log_history";
            string[] field1 = new string[]
            {
                "loginid",
                "filename",
                "filetime"
            };
            string[] field2 = new string[]
            {
                "computername"
            };
            //是否要加上時間過濾
            string strWhereCondition = "filetime";


            string orgCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "rdl", "org_key", sgo);

            #region MyRegion
            string sql1 = string.Empty;
            sql1 += "SELECT";
            sql1 += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", tableName);
            sql1 += " CASE";
            sql1 += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql1 += " ELSE organization_name";
            sql1 += " END AS organization_name,";
            sql1 += " CASE";
            sql1 += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sql1 += " ELSE custodian_org";
            sql1 += " END AS custodian_org,";
            sql1 += string.Format(" {0},", string.Join(",", field1));
            sql1 += string.Format(" {0}", string.Join(",", field2));
            sql1 += " FROM (";
            sql1 += " SELECT";
            // Paging is done in the database here. ROW_NUMBER numbers the filtered rows in
            // filetime order, and the outer filter keeps RowNum from starRowNum to endRowNum
            // inclusive, so 11 and 20 return ten rows.
            sql1 += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", strWhereCondition);
            // Unlike Search, this query blanks custodian and custodian_org, so each row gets an
            // empty custodian and the unassigned label as custodian_org.
            sql1 += string.Format(" rdl.serial AS {0}_key, rdl.computer_guid, '' AS computer_name, '' AS org_key, '' AS userid, '' AS organization_name, '' AS custodian, '' AS custodian_org,", tableName);
            sql1 += string.Format(" {0},", string.Join(",", field1));
            sql1 += string.Format(" {0}", string.Join(",", field2));
            sql1 += string.Format(" FROM {0} AS rdl", "recentlylog_history");
            sql1 += string.Format(" LEFT JOIN belbetra AS st ON st.serial = rdl.belbetra_serial", tableName);
            sql1 += string.Format(@" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'"
                                     , strWhereCondition
                                     , BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                     , EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sql1 += orgCondition;
            sql1 += ") AS mDT1";
            sql1 += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            #endregion

            return conn.GetDataReader<recentdoc_log_history_All>(sql1);
        }
        /// <summary>
        /// 過濾View要用的資料
        /// </summary>
        /// <param name="source"></param>
        /// <param name="mKeyWord"></param>
        /// <returns></returns>
        public List<recentdoc_log_history_All> FilterData(string mKeyWord, List<recentdoc_log_history_All> source, List<recentdoc_log_history_All> destination)
        {
            // With a null or empty keyword, result stays the same list instance as source, not a
            // copy.
            var result = source;
            if (!String.IsNullOrEmpty(mKeyWord))
            {
                // result still refers to source here, so the lock is held on source while the
                // query enumerates it into a new list.
                lock (result)
                {
                    // A row is kept when any of these seven text fields contains the keyword,
                    // ignoring case under the invariant culture; computer_guid, computer_name and
                    // filetime are not searched.
                    result = source.Where(pv => (pv.computername.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            || pv.filename.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                            )).ToList();
                }
            }
            if (destination != null)
            {
                lock (destination)
                {
                    // destination is cleared and refilled inside its own lock, so other code that
                    // locks the same list never sees it half-filled.
                    destination.Clear();
                    destination.AddRange(result);
                }
            }
            return result;
        }
        public int DelLog(string recentdoclog_key, out string errMsg)
        {
            int result;
            string mTableName = "recentlylog_history";
            // The key string never goes into the SQL as given; ToSqlInList rebuilds it as a list
            // of quoted literals.
            string sql = string.Format(@"DELETE FROM {0} WHERE serial IN ({1})", mTableName, ToSqlInList(recentdoclog_key));
            BelbeTraLibrary.Commons.Result mRS = conn.ExcuteSQLWithResult(sql);
            // errMsg and the return value are taken directly from the Result's Value and iValue.
            errMsg = mRS.Value;
            result = mRS.iValue;
            return result;
        }

        private static string ToSqlInList(string keys)
        {
            // Example: "a, 'b' ,,c'd" splits into a, 'b' and c'd after the empty piece is dropped
            // and the rest trimmed. One surrounding quote pair is stripped from 'b', the inner
            // quote in c'd is doubled, and the output is 'a','b','c''d'. A key that is only a
            // quote pair ('') becomes empty and is dropped.
            var items = (keys ?? string.Empty)
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(k => k.Trim())
                .Select(k => k.Length >= 2 && k.StartsWith("'") && k.EndsWith("'") ? k.Substring(1, k.Length - 2) : k)
                .Where(k => k.Length > 0)
                .Select(k => "'" + k.Replace("'", "''") + "'")
                .ToList();
            // When no usable key is left, a single quoted empty item is returned, so the IN list
            // never reads IN ().
            return items.Count > 0 ? string.Join(",", items) : "''";
        }
    }
}
