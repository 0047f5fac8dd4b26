/*
 * Reads and deletes rows of the manage_change_log_history table through the inherited conn.
 * GetManageChangeLogHistorys returns a DataTable in which change types and operations are turned
 * into the caller's language by the SQL itself. Search returns entity lists limited to a date
 * range, to the organizations the user may see, and to a row window. FilterData then narrows such
 * a list in memory by keyword. The delete methods and the CASE builders put values into SQL text
 * after EscapeSqlLiteral doubles their single quotes.
 */
using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Every method runs its SQL on the conn inherited from BaseService.
    /// </summary>
    public class manage_change_log_historyService : BaseService
    {
        /// <summary>
        /// 取得需代變換得事件分類與事件檢示較易閱讀
        /// </summary>
        /// <returns></returns>
        public DataTable GetManageChangeLogHistorys(string column, string keyWord, string orgAuth, BelbeTra.Common.Language lng)
        {
            //取得事件分類
            BelbeTra.Common.ConsoleOperateType consoleOperateType = new BelbeTra.Common.ConsoleOperateType();
            // Each item becomes one " WHEN 'key' THEN N'text' " branch of a CASE over change_type.
            // The N prefix keeps the translated text as a Unicode literal.
            StringBuilder sbConsoleOperateType = new StringBuilder();
            foreach (BelbeTra.Common.ConsoleOperateType.ItemClass item in consoleOperateType.ConsoleOperateTypeItems)
            {
                sbConsoleOperateType.AppendFormat(" WHEN '{0}' THEN N'{1}' ", EscapeSqlLiteral(item.ItemKey), EscapeSqlLiteral(lng.GetUserString(item.ItemKey)));
            }
            //取值事件檢視
            BelbeTra.Common.ConsoleOperate consoleOperate = new BelbeTra.Common.ConsoleOperate();
            StringBuilder sbConsoleOperate = new StringBuilder();
            foreach (ConsoleOperate.ItemClass item in consoleOperate.ConsoleOperateItems)
            {
                // These branches are built the same way, but for the operate column.
                sbConsoleOperate.AppendFormat(" WHEN '{0}' THEN N'{1}' ", EscapeSqlLiteral(item.ItemKey), EscapeSqlLiteral(lng.GetUserString(item.ItemKey)));
            }

            // {0} is the column name, which goes straight into the text; {1} and {2} are the two
            // CASE bodies. Values with no matching key fall back to the raw value through ELSE.
            // orgAuth is appended just as given after the LIKE, and rows are ordered by date text
            // joined to time text, so the newest come first. The raw codes are also returned as
            // change_type_data and operate_data, and computer_name is always empty.
            string mSQLStr = string.Format(
                "select manage_change_log_history_key,computer_guid,login_id,change_type" + "\r\n" + 
                ", CASE change_type {1} ELSE change_type END as fchange_type" + "\r\n" +
                ", CASE operate {2} ELSE operate END as foperate" + "\r\n" +
                ",inventory_change_date,manage_change_time,operate,org_key,user_desc,\r\n" +
                "                            change_type as change_type_data,operate as operate_data,'' as computer_name  \r\n" +
                "                            from manage_change_log_history " +
                "where {0} like @keyWord " + orgAuth + " " +
                "order by " + "\r\n" +
                "                            (inventory_change_date+manage_change_time) desc",
                column,
                sbConsoleOperateType.ToString(),
                sbConsoleOperate.ToString()
                );

            System.Data.SqlClient.SqlCommand mSQLCommand = new System.Data.SqlClient.SqlCommand(mSQLStr);
            // The keyword goes in as a parameter wrapped in %, so "abc" matches any value
            // containing abc.
            mSQLCommand.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));

            return this.conn.GetDataTable(mSQLCommand);
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal; null is
            // returned as null.
            return value == null ? value : value.Replace("'", "''");
        }

        public int Delete(IList<object> list)
        {
            string sql = "";
            foreach (var item in list)
            {
                // Each key adds its own delete statement, and all of them run as one batch.
                sql += string.Format("delete from manage_change_log_history where manage_change_log_history_key='{0}'; ", EscapeSqlLiteral(item.ToString()));
            }
            return this.conn.ExecuteNonQuery(sql);
        }


        /// <summary>
        /// Returns rows starterRowNum through endRowNum as a 1-based window that includes both
        /// ends. The rows are read from the ordered result and not paged by the database.
        /// </summary>
        public List<manage_change_log_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            var TableName = "manage_change_log_history";
            var SelectColumns = new string[] { "login_id", "change_type", "inventory_change_date",
                    "manage_change_time", "operate", "user_desc", "source_ip"};
            var isDate = "inventory_change_date";

            // Organization condition for this user on org_key; it is appended to the inner WHERE.
            var authRule = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "org_key", sgo);

            #region Select SQL

            System.Text.StringBuilder sbSQL = new System.Text.StringBuilder(string.Empty);

            sbSQL.Append("SELECT");
            sbSQL.AppendFormat(" {0}_key, computer_guid, org_key,", TableName);
            sbSQL.AppendFormat(" {0}", string.Join(",", SelectColumns));
            
            sbSQL.Append(" FROM (");
            #region Subquery

            sbSQL.Append(" SELECT");
            sbSQL.AppendFormat(" {0}_key, computer_guid, org_key,", TableName);
            sbSQL.AppendFormat(" {0}", string.Join(",", SelectColumns));

            // The inner query filters rows; the outer SELECT repeats the same column list.
            sbSQL.AppendFormat(" FROM {0}", TableName);

            //時間起訖條件
            sbSQL.AppendFormat(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", isDate,
                BDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));

            //須依角色權限決定查詢結果
            #region Security & Rules

            sbSQL.Append(authRule);

            #endregion

            #endregion
            // Sorting by date, then time, then key gives a fixed order, so the same window gives
            // the same rows on each call.
            sbSQL.Append(") AS mDT1");
            sbSQL.AppendFormat(" ORDER BY {0}, manage_change_time, {1}_key", isDate, TableName);
            #endregion

            var resultList = new List<manage_change_log_history>();
            using (var dbCmd = this.conn.GetSqlStringCommond(sbSQL.ToString()))
            {
                var mDR = this.conn.ExecuteReader(dbCmd);
                var rowCount = 1;
                try
                {
                    // Maps each entity property name to its column ordinal. A property whose name
                    // the reader can't resolve is left out and keeps its default value.
                    var mDict = new Dictionary<string, int>();
                    var PInfo = typeof(manage_change_log_history).GetProperties();

                    Array.ForEach(PInfo, zData =>
                    {
                        try
                        {
                            var mPOrdinal = mDR.GetOrdinal(zData.Name);
                            mDict.Add(zData.Name, mPOrdinal);
                        }
                        catch (Exception) { }
                    });

                    while (mDR.Read())
                    {
                        // rowCount is compared and then increments on every row read. For
                        // starRowNum 11 and endRowNum 20, rows 1–10 are skipped. After row 20 is
                        // added, rowCount is 21, which is greater than 20, so the loop breaks.
                        if (starRowNum <= rowCount++)
                        {
                            var mData = new manage_change_log_history();
                            Array.ForEach(PInfo, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var value = mDR.GetValue(mDict[p.Name]);
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, value);
                                }
                            });

                            resultList.Add(mData);
                            if (rowCount > endRowNum)
                                break;
                        }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader closes, so that after an early
                    // break Close need not read through the rows still left.
                    dbCmd.Cancel();
                    mDR.Close();
                }
            }

            return resultList;
        }
        
        /// <summary>
        /// Marked Obsolete with error set to true, so any call to it fails at compile time.
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<manage_change_log_history> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            var TableName = "manage_change_log_history";
            var SelectColumns = new string[] { "login_id", "change_type", "inventory_change_date",
                    "manage_change_time", "operate", "user_desc", "source_ip"};

            // 讓日期跟時間能順排序欄位。
            var isDate = "inventory_change_date";
            var isTime = "manage_change_time";
            var inventorychangeDateTime = string.Empty;

            // Builds a sortable date-time expression from the two text columns: + on MSSql, CONCAT
            // on MySql.
            if (BelbeTraLibrary.Enums.DBProvider.MSSql.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
                inventorychangeDateTime = string.Format("({0} + {1})", isDate, isTime);
            else if (BelbeTraLibrary.Enums.DBProvider.MySql.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
                inventorychangeDateTime = string.Format("(CONCAT({0}, {1}))", isDate, isTime);

            var authRule = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "org_key", sgo);

            #region Select SQL

            System.Text.StringBuilder sbSQL = new System.Text.StringBuilder(string.Empty);

            sbSQL.Append("SELECT");
            sbSQL.AppendFormat(" {0}_key, computer_guid, org_key,", TableName);
            sbSQL.AppendFormat(" {0}", string.Join(",", SelectColumns));
            
            sbSQL.Append(" FROM (");
            #region Subquery

            sbSQL.Append(" SELECT");
            // Numbers rows by the joined date-time, so the outer query can page with RowNum.
            sbSQL.AppendFormat(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", inventorychangeDateTime);
            sbSQL.AppendFormat(" {0}_key, computer_guid, org_key,", TableName);
            sbSQL.AppendFormat(" {0}", string.Join(",", SelectColumns));

            sbSQL.AppendFormat(" FROM {0}", TableName);

            //時間起訖條件
            sbSQL.AppendFormat(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", inventorychangeDateTime,
                BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));

            //須依角色權限決定查詢結果
            #region Security & Rules

            sbSQL.Append(authRule);

            #endregion

            #endregion
            sbSQL.Append(") AS mDT1");
            // Both window bounds are included, and numbering starts at 1.
            sbSQL.AppendFormat(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            #endregion

            var resultList = this.conn.GetDataReader<manage_change_log_history>(sbSQL.ToString());

            return resultList;
        }
        
        /// <summary>
        /// Returns the rows from source whose login, change type text, operation text, description,
        /// IP or computer GUID contains the keyword, ignoring case. The same rows are copied into
        /// destination when one is given.
        /// </summary>
        public List<manage_change_log_history> FilterData(string mKeyWord, List<manage_change_log_history> source, List<manage_change_log_history> destination)
        {
            // If the keyword is empty, the source list itself is returned and not a copy.
            var filterData =  source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // The locks on source and destination serialize this method against other code
                // that locks the same list instances.
                lock (source)
                {
                    filterData = source.Where(pv => BelbeTraLibrary.ExtensionMethods.ExtensionMethods.Contains(pv.login_id, mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.change_typeValue.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.operateValue.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.user_desc.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.source_ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                            || pv.computer_guid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase))
                            .ToList();
                }
            }

            if (destination != null)
            {
                lock (destination)
                {
                    // Destination is emptied and refilled in place, so holders of that list see
                    // the filtered rows.
                    destination.Clear();
                    destination.AddRange(filterData);
                }
            }

            return filterData;
        }
        public int Deletemanage_change_log_history(string manage_change_log_history_key, out string errMsg)
        {
            // Takes keys already joined by ','. Null becomes an empty string. Each piece is
            // escaped and then joined back, so "a','b" gives IN ('a','b').
            var keys = (manage_change_log_history_key ?? string.Empty)
                .Split(new[] { "','" }, StringSplitOptions.None)
                .Select(EscapeSqlLiteral);
            string sql = string.Format("delete from manage_change_log_history where manage_change_log_history_key in ('{0}'); ", string.Join("','", keys));
            var result = this.conn.ExcuteSQLWithResult(sql);

            // The message and count come from the Value and iValue of the result returned by
            // ExcuteSQLWithResult.
            errMsg = result.Value;
            return result.iValue;
        }
    }
}
