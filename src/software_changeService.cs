/*
 * Queries and deletes rows of the software_change table, turning the stored change_type codes
 * SOFTWARE_CHANGE_TYPE_ADD and SOFTWARE_CHANGE_TYPE_REMOVE into caller-supplied or localized text.
 * Every database call goes through the inherited conn object, and the SQL text is built by string
 * concatenation. Literal text passes through EscapeSqlText, while GetSoftwareChanges and
 * GetSoftwareChange send their user values as command parameters. The two Search overloads take a
 * date range and a user key and add the organization condition from SecurityBase.org_auth; one
 * returns an open DbDataReader, the other reads a page of rows into software_change objects by
 * reflection, which FilterData can then narrow by keyword in memory.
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
    /// <summary>
    /// The conn object that every method uses is not declared in this class, so it comes from
    /// BaseService.
    /// </summary>
    public class software_changeService : BaseService
    {
        #region 軟體安裝異動
        
        /// <summary>
        /// 取得軟體變更訊息
        /// </summary>
        /// <returns></returns>
        /// <param name="orgAuth">organization_name authorization</param>
        public DataTable GetSoftwareChanges(string column, string keyWord, string orgAuth, string[] soft)
        {
            // soft must hold at least two entries: soft[0] labels SOFTWARE_CHANGE_TYPE_REMOVE and
            // soft[1] labels SOFTWARE_CHANGE_TYPE_ADD. These WHEN branches go into a CASE that
            // turns any other code into an empty string.
            string change_type = string.Format(@"When 'SOFTWARE_CHANGE_TYPE_REMOVE' Then N'{0}' 
                    When 'SOFTWARE_CHANGE_TYPE_ADD' Then N'{1}'", EscapeSqlText(soft[0]), EscapeSqlText(soft[1]));
            // The inner select is wrapped as Table1, so the WHERE clause and ORDER BY see the
            // translated change_type. Filtering with column set to change_type therefore matches
            // the label text, not the stored code. column is spliced in as an identifier and
            // orgAuth is appended after the LIKE test, so both must be valid SQL fragments. Rows
            // come newest first by change_date joined with change_time.
            SqlCommand cmd = new SqlCommand(string.Format(@"select * from (select software_change_key,computer_guid,userid,computer_name,loginid,organization_name,
                            org_key,change_type=case change_type {0} ELSE '' END ,software_name,change_date,change_time 
                            from software_change )Table1 where {1} like @keyWord " + orgAuth + " order by (change_date+change_time) desc", change_type, column));
            // keyWord travels as a parameter wrapped in percent signs, which gives a contains
            // match: Office becomes %Office%. A % or _ inside keyWord still acts as a LIKE
            // wildcard.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// 取得單一變更訊息
        /// </summary>
        /// <returns></returns>
        public IList<software_change> GetSoftwareChange(string changeKeys, Trans tran)
        {
            IList<software_change> retList = new List<software_change>();
            // Keys are expected to be joined by the three-character separator ',' as in the body
            // of a quoted SQL list, so the input k1','k2 splits into k1 and k2. A null changeKeys
            // is treated as empty and still yields one key, so the IN list is never empty.
            string[] keys = (changeKeys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            SqlCommand cmd = new SqlCommand();
            string[] paramNames = new string[keys.Length];
            for (int k = 0; k < keys.Length; k++)
            {
                // Each key gets its own parameter, @changeKey0, @changeKey1 and so on, named with
                // the invariant culture. The names are joined into the IN list below, so key
                // values never enter the SQL text.
                paramNames[k] = "@changeKey" + k.ToString(CultureInfo.InvariantCulture);
                cmd.Parameters.AddWithValue(paramNames[k], keys[k]);
            }
            // Every column except the key is wrapped in ISNULL, so NULL values arrive as empty
            // strings and the properties set below are never null.
            string cmdString = string.Format(@"select software_change_key, ISNULL(computer_guid,'') computer_guid, ISNULL(userid,'') userid,
                        ISNULL(computer_name,'') computer_name, ISNULL(loginid,'') loginid, ISNULL(organization_name,'') 
                        organization_name, ISNULL(org_key,'') org_key, ISNULL(change_type,'') change_type,
                        ISNULL(software_name,'') software_name, ISNULL(change_date,'') change_date,
                        ISNULL(change_time,'') change_time  
                        from software_change where software_change_key in ({0}) ", string.Join(",", paramNames));
            cmd.CommandText = cmdString;
            DataTable dt = conn.GetDataTable(cmd);
            // One software_change is built per returned row, in whatever order the database
            // yields, because the query has no ORDER BY. Keys that match nothing add no entry, and
            // a repeated key does not duplicate a row because IN matches each row once.
            foreach (DataRow _dr in dt.Rows)
            {
                software_change _pc = new software_change();
                _pc.software_change_key = _dr["software_change_key"].ToString();
                _pc.change_date = _dr["change_date"].ToString();
                _pc.change_time = _dr["change_time"].ToString();
                _pc.change_type = _dr["change_type"].ToString();
                _pc.computer_guid = _dr["computer_guid"].ToString();
                _pc.computer_name = _dr["computer_name"].ToString();
                _pc.loginid = _dr["loginid"].ToString();
                _pc.organization_name = _dr["organization_name"].ToString();
                _pc.org_key = _dr["org_key"].ToString();
                _pc.userid = _dr["userid"].ToString();
                _pc.software_name = _dr["software_name"].ToString();
                retList.Add(_pc);
            }
            return retList;
        }
        /// <summary>
        /// 刪除軟體變更紀錄
        /// </summary>
        /// <param name="list"></param>
        public int Delete(IList<object> list, Trans tran)
        {
            string cmdString = "";
            foreach (object item in list)
            {
                // One DELETE per item is appended into a single batch, with each item's ToString
                // value doubled on single quotes and quoted as a literal. The whole batch runs in
                // one call under the caller's transaction tran. An empty list leaves the command
                // text empty.
                cmdString += string.Format(@"delete from software_change where software_change_key='{0}'; ", EscapeSqlText(item.ToString()));
            }
            return conn.ExecuteNonQuery(cmdString, tran);
        }

        #region 軟體安裝異動 - 升級查詢
        /// <summary>
        /// Get the software change records for specific time duration
        /// </summary>
        /// <param name="BDateTime">The start date</param>
        /// <param name="EDateTime">The end date</param>
        /// <param name="mUserKey">The user key. It's used to decide which organization of computers can be reported.</param>
        /// <param name="mLng">The mLng object is used to translate string.</param>
        /// <returns></returns>
        public DbDataReader Search(DateTime BDateTime
                                   , DateTime EDateTime
                                   , string mUserKey
                                   , Languages mLng)
        {
            string mTableName = "software_change";
            // These columns are selected unchanged in both the inner and the outer query.
            // change_date and change_time also feed the date filter.
            string[] NonOrderingColumns = new string[] { "loginid"
                                                         , "software_name"
                                                         , "change_date"
                                                         , "change_time"
            };
            var SortingColumnNoAlias = string.Empty;
            // The date filter compares change_date joined with change_time. MySQL needs CONCAT
            // because its + operator adds numerically, while PostgreSQL and all other providers
            // use + here.
            if (DBProvider.PostgreSQL.Equals(ConnectionManager.ProviderName))
            {
                SortingColumnNoAlias = string.Format("({0} + {1})", "change_date", "change_time");
            }
            else if (DBProvider.MySQL.Equals(ConnectionManager.ProviderName))
            {
                SortingColumnNoAlias = string.Format("(CONCAT({0}, {1}))", "change_date", "change_time");
            }
            else
            {
                SortingColumnNoAlias = string.Format("({0} + {1})", "change_date", "change_time");
            }
            //權限條件
            var mSQLCondition1 = SecurityBase.org_auth(mUserKey, false, mTableName, "org_key");
            //cmd.ExecuteNonQuery()之前
            var _dtStart = DateTime.Now;
            //宣告字串變數
            var mSQLString = string.Empty;
            mSQLString += "SELECT";
            mSQLString += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mTableName);
            mSQLString += " CASE";
            // Rows whose org_key is an empty string are labelled with the PCLIST_DEPARTMENT text
            // from mLng instead of organization_name. A NULL org_key falls through to
            // organization_name, whereas custodian_org gets the label when it is empty or NULL.
            mSQLString += string.Format(" WHEN org_key = '' THEN N'{0}'", EscapeSqlText(mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")));
            mSQLString += " ELSE organization_name";
            mSQLString += " END AS organization_name,";
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", EscapeSqlText(mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")));
            mSQLString += " ELSE custodian_org";
            mSQLString += " END AS custodian_org,";
            // change_type is returned as the stored code in this overload; only the paged Search
            // translates it.
            mSQLString += " change_type,";
            mSQLString += " " + string.Join(",", NonOrderingColumns);
            mSQLString += " FROM (";
            mSQLString += " SELECT";
            mSQLString += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mTableName);
            mSQLString += string.Format(" change_type, {0}", string.Join(",", NonOrderingColumns));
            mSQLString += string.Format(" FROM {0}", mTableName);
            // Rows with an empty or NULL joined date and time are excluded first. The bounds are
            // written straight into the SQL as yyyyMMddHHmmss digits, formatted with the invariant
            // culture so they do not depend on the thread's culture.
            mSQLString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN {1} AND {2}", SortingColumnNoAlias, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            // The organization condition is appended right after the date test inside the
            // subquery, so it must be empty or a fragment that continues that WHERE clause.
            mSQLString += mSQLCondition1;
            mSQLString += ") AS mDT1";
            var cmd = conn.GetSqlStringCommond(mSQLString);
            // The reader is handed back open, and the caller is responsible for reading and
            // closing it.
            var result = conn.ExecuteReader(cmd);
            // The logged duration runs from _dtStart, taken before the SQL is built, to the return
            // of ExecuteReader, so it covers query start-up but not reading the rows.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), _dtStart, false);
            return result;
        }

        /// <summary>
        /// Get the software change record list for specific time duration
        /// </summary>
        /// <param name="BDateTime">The start date</param>
        /// <param name="EDateTime">The end date</param>
        /// <param name="starRowNum">The starting row number. It is used to jump to the specific row</param>
        /// <param name="endRowNum">The ending row number. It is used to jump to the specific row</param>
        /// <param name="mUserKey">The user key. It's used to decide which organization of computers can be reported.</param>
        /// <param name="sgo">The security_group_organizationService object. The object for querying data from security_group_organization table.</param>
        /// <param name="mLng">The mLng object is used to translate string.</param>
        public List<software_change> Search(DateTime BDateTime
                                             , DateTime EDateTime
                                             , long starRowNum
                                             , long endRowNum
                                             , string mUserKey
                                             , security_group_organizationService sgo
                                             , Languages mLng)
        {
            string mTableName = "software_change";
            string[] NonOrderingColumns = new string[] { "loginid"
                                                         , "software_name"
                                                         , "change_date"
                                                         , "change_time"
            };
            // This overload filters on change_date alone with yyyyMMdd bounds, so the time of day
            // in BDateTime and EDateTime is ignored. Every row dated on the end day is included
            // whatever its change_time.
            string _sortColumn = "change_date";
            //權限條件
            var mSQLCondition1 = SecurityBase.org_auth(mUserKey, false, mTableName, "org_key");
            //cmd.ExecuteNonQuery()之前
            var _dtStart = DateTime.Now;
            //宣告字串變數
            var mSQLString = string.Empty;
            mSQLString += "SELECT";
            mSQLString += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mTableName);
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN org_key = '' THEN N'{0}'", EscapeSqlText(mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織")));
            mSQLString += " ELSE organization_name";
            mSQLString += " END AS organization_name,";
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", EscapeSqlText(mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織")));
            mSQLString += " ELSE custodian_org";
            mSQLString += " END AS custodian_org,";
            // The ADD and REMOVE codes are replaced by text from mLng, and any other code passes
            // through unchanged. FilterData later matches against this translated text.
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN change_type = N'SOFTWARE_CHANGE_TYPE_ADD' THEN N'{0}'", EscapeSqlText(mLng.getString("SOFTWARE_CHANGE_TYPE_ADD", "軟體新增")));
            mSQLString += string.Format(" WHEN change_type = N'SOFTWARE_CHANGE_TYPE_REMOVE' THEN N'{0}'", EscapeSqlText(mLng.getString("SOFTWARE_CHANGE_TYPE_REMOVE", "軟體移除")));
            mSQLString += " ELSE change_type";
            mSQLString += " END AS change_type,";
            mSQLString += " " + string.Join(",", NonOrderingColumns);
            mSQLString += " FROM (";
            mSQLString += " SELECT";
            mSQLString += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mTableName);
            mSQLString += string.Format(" change_type, {0}", string.Join(",", NonOrderingColumns));
            mSQLString += string.Format(" FROM {0}", mTableName);
            mSQLString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN {1} AND {2}", _sortColumn,
                                        BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                        EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            mSQLString += mSQLCondition1;
            mSQLString += ") AS mDT1";
            // Paging below counts rows on the client, so the order must be stable. The key is the
            // final tie-breaker so that rows sharing a date and time keep the same position from
            // one call to the next.
            mSQLString += string.Format(" ORDER BY change_date, change_time, {0}_key", mTableName);
            List<software_change> mList = new List<software_change>();
            using (var cmd = conn.GetSqlStringCommond(mSQLString))
            {
                // Rows are cut while reading rather than in SQL, so every row before starRowNum is
                // still fetched and then skipped.
                var mDR = conn.ExecuteReader(cmd);
                Dictionary<string, int> mDict;
                // i is the 1-based number of the row about to be read.
                int i = 1;
                try
                {
                    //欄位名稱加序號的短字典
                    mDict = new Dictionary<string, int>();
                    //取得類別定義集合
                    var _PoropertiesInfo = typeof(software_change).GetProperties();
                    //迴圈: 類別屬性集合
                    Array.ForEach(_PoropertiesInfo, p =>
                    {
                        try
                        {
                            // GetOrdinal throws when a property has no matching column, and the
                            // empty catch skips that property. mDict therefore maps only
                            // properties present in the result to their column index, and the
                            // lookup is done once rather than per row.
                            int x = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, x);
                        }
                        catch (Exception)
                        {
                        }
                    });
                    //可被讀取
                    while (mDR.Read())
                    {
                        // Worked case: with starRowNum 11 and endRowNum 20, rows 1 to 10 are
                        // skipped, rows 11 to 20 are taken, and the loop breaks after row 20 when
                        // i reaches 21. Because the end test runs after adding, at least one row
                        // is taken once starRowNum is reached, even if endRowNum is smaller. A
                        // starRowNum of 0 or 1 starts at the first row.
                        if (starRowNum <= i++)
                        {
                            //新增一筆
                            var mData = new software_change();
                            //迴圈: 類別屬性集合
                            Array.ForEach(_PoropertiesInfo, p =>
                            {
                                //檢查關鍵字
                                if (mDict.ContainsKey(p.Name))
                                {
                                    //取得欄位值
                                    var otherValue = mDR.GetValue(mDict[p.Name]);
                                    //設定屬性值
                                    Utility.SetPropertyInfoValue(p, mData, otherValue);
                                };
                            });
                            mList.Add(mData);
                            if (i > endRowNum)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // Cancelling the command before closing the reader lets the provider drop
                    // unread rows instead of reading through them on close, which matters after
                    // the early break. Both calls run even if mapping a row throws.
                    cmd.Cancel();
                    mDR.Close();
                }
            }
            // The list is empty when no row falls inside the window.
            return mList;
        }

        /// <summary>
        /// Get the report data by using SQL Query (DataReader)
        /// </summary>
        /// <param name="BDateTime">The start date</param>
        /// <param name="EDateTime">The end date</param>
        /// <param name="starRowNum">The starting row number. It is used to jump to the specific row</param>
        /// <param name="endRowNum">The ending row number. It is used to jump to the specific row</param>
        /// <param name="mUserKey">The user key. It's used to decide which organization of computers can be reported.</param>
        /// <param name="sgo">The security_group_organizationService object. The object for querying data from security_group_organization table.</param>
        /// <param name="mLng">The mLng object is used to translate string.</param>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<software_change> SearchBySQLPageList(DateTime BDateTime
                                                         , DateTime EDateTime
                                                         , long starRowNum
                                                         , long endRowNum
                                                         , string mUserKey
                                                         , security_group_organizationService sgo
                                                         , Languages mLng)
        {
            // Obsolete with error set to true makes any call to this method a compile error and
            // directs callers to Search. Here the paging is done in SQL with ROW_NUMBER rather
            // than while reading.
            string mTableName = "software_change";
            string[] NonOrderingColumns = new string[] { "loginid"
                                                         , "software_name"
                                                         , "change_date"
                                                         , "change_time"
            };
            var SortingColumnNoAlias = string.Empty;
            if (DBProvider.PostgreSQL.Equals(ConnectionManager.ProviderName))
            {
                SortingColumnNoAlias = string.Format("({0} + {1})", "change_date", "change_time");
            }
            else if (DBProvider.MySQL.Equals(ConnectionManager.ProviderName))
            {
                SortingColumnNoAlias = string.Format("(CONCAT({0}, {1}))", "change_date", "change_time");
            }
            else
            {
                SortingColumnNoAlias = string.Format("({0} + {1})", "change_date", "change_time");
            }
            //權限條件
            var mSQLCondition1 = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mTableName, "org_key", sgo);
            //cmd.ExecuteNonQuery()之前
            var _dtStart = DateTime.Now;
            //宣告字串變數
            var mSQLString = string.Empty;
            mSQLString += "SELECT";
            mSQLString += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mTableName);
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN org_key = '' THEN N'{0}'", EscapeSqlText(mLng.getUserString("", "未歸屬組織")));
            mSQLString += " ELSE organization_name";
            mSQLString += " END AS organization_name,";
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", EscapeSqlText(mLng.getUserString("", "未歸屬組織")));
            mSQLString += " ELSE custodian_org";
            mSQLString += " END AS custodian_org,";
            mSQLString += " CASE";
            mSQLString += string.Format(" WHEN change_type = N'SOFTWARE_CHANGE_TYPE_ADD' THEN N'{0}'", EscapeSqlText(mLng.getUserString("", "軟體新增")));
            mSQLString += string.Format(" WHEN change_type = N'SOFTWARE_CHANGE_TYPE_REMOVE' THEN N'{0}'", EscapeSqlText(mLng.getUserString("", "軟體移除")));
            mSQLString += " ELSE change_type";
            mSQLString += " END AS change_type,";
            mSQLString += " " + string.Join(",", NonOrderingColumns);
            mSQLString += " FROM (";
            mSQLString += " SELECT";
            // ROW_NUMBER numbers the filtered rows from 1 in order of the joined date and time.
            // The outer WHERE keeps RowNum from starRowNum to endRowNum inclusive, so 21 and 40
            // return the second page of 20.
            mSQLString += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", SortingColumnNoAlias);
            mSQLString += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mTableName);
            mSQLString += string.Format(" change_type, {0}", string.Join(",", NonOrderingColumns));
            mSQLString += string.Format(" FROM {0}", mTableName);
            mSQLString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN {1} AND {2}", SortingColumnNoAlias, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            // The organization restriction here comes from getBindOrganizationSQLCondition1 with
            // the sgo service, whereas the Search overloads use org_auth.
            mSQLString += mSQLCondition1;
            mSQLString += ") AS mDT1";
            mSQLString += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            // The finished SQL text goes to conn.GetDataReader typed for software_change, and that
            // call's result is returned.
            return conn.GetDataReader<software_change>(mSQLString);
        }
        #endregion

        #region 公用函式

        /// <summary>
        /// Filter Data
        /// </summary>
        /// <param name="mKeyWord">Key words</param>
        /// <param name="source">Source data</param>
        /// <param name="destination">Destination data</param>
        /// <returns>Filtered data</returns>
        public List<software_change> FilterData(string mKeyWord
                                                 , List<software_change> source
                                                 , List<software_change> destination)
        {
            // With no keyword, mList stays the very source list rather than a copy.
            var mList = source;

            //關鍵字查詢 (301:搜尋關鍵字)
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    // source is locked while it is enumerated, and ToList builds the result before
                    // the lock is released. A record matches when any of the eight listed fields
                    // contains mKeyWord regardless of case, so office matches a software_name of
                    // Office Tools.
                    mList = source.Where(pv =>
                                                    pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.software_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                                || pv.change_type.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }

            // When a destination is given, it is cleared and refilled under its own lock. With an
            // empty keyword, source and destination must be different lists: mList is then source
            // itself, and Clear would empty it before AddRange.
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(mList);
                }
            }

            return mList;
        }

        /// <summary>
        /// 跳脫 SQL 字串常值中的單引號
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubling each single quote keeps the value inside a '...' literal, so it's becomes
            // it''s. null is returned as null, and string.Format writes it as nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion


        #endregion
    }
}
