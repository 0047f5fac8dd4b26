/*
 * Reads network-flow log rows joined with their per-interface detail rows for a time window and
 * the caller's bound organizations, pages them, filters them by keyword, moves parent rows into a
 * history table, and deletes detail rows and parent rows that have no details left. Search and
 * SearchHis build the same two-level SELECT, then map each reader row onto netflow_log_All by
 * property name, keeping only the requested row range. FilterData narrows such a list in memory.
 * LogTransfor copies parents into netflowlog_history and keeps their serial, so SearchHis can
 * still join them to netflowlog_detail. AddInParameters turns a comma-separated key list into
 * bound parameters for the IN clauses.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.ExtensionMethods;

#endregion

namespace BelbeTra.BLL
{
    /// <summary>
    ///     網路流量紀錄 多重連線
    /// </summary>
    public class netflow_log_AllService : BaseService
    {
        /// <summary>
        ///     依照 日期區間 回傳清單 (相同時段 by computername)
        /// </summary>
        public List<netflow_log_All> Search(
            DateTime BDateTime
            , DateTime EDateTime
            , Int64 starRowNum
            , Int64 endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            #region SQL

            // TableName prefixes both the table names and the key aliases, so "netflowlog" gives
            // the columns netflowlog_key and netflowlog_detail_key and joins the table
            // netflowlog_detail.
            var TableName = "netflowlog";

            // Parent columns are listed in both the inner and outer SELECT, so any name added here
            // must exist in the parent table.
            var mLoggerTable = new[]
            {
                "loginid",
                "sum_in",
                "sum_out",
                "start_datetime",
                "end_datetime"
            };

            // A parent can have several detail rows, so the join yields one output row per detail
            // row, and paging counts those joined rows rather than parents.
            var mLoggerDetailTable = new[]
            {
                "nic",
                "type",
                "flow_in",
                "flow_out",
                "internet_in",
                "internet_out",
                "intranet_in",
                "intranet_out"
            };

            // The filter and sort column is compared as text, so it must hold values in the same
            // yyyyMMddHHmmss shape as the bounds built below.
            var mKey = "start_datetime";

            #region 組織 設定

            // The security layer supplies a condition that is appended straight after the WHERE
            // clause, using the nfl alias and org_key, to limit rows to organizations bound to
            // mUserKey through sgo.
            string mConditionBindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "nfl", "org_key", sgo);

            #endregion

            #region 組sql

            var CurrestDate = DateTime.Now;

            string mSQL = string.Empty;
            mSQL += "SELECT";
            // The outer SELECT re-exposes the inner aliases, and these column names are what the
            // reflection mapping below matches against netflow_log_All property names.
            mSQL += string.Format(" {0}_key, {0}_detail_key, computer_guid, computer_name, org_key, userid, custodian,", TableName);
            mSQL += " CASE";
            // Only an empty org_key, not a NULL one, swaps organization_name for the localized
            // unassigned label; the N prefix makes the label a Unicode literal so non-ASCII text
            // survives.
            mSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE organization_name";
            mSQL += " END AS organization_name,";
            mSQL += " CASE";
            // custodian_org falls back to the same label when it is either empty or NULL.
            mSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE custodian_org";
            mSQL += " END AS custodian_org,";
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += " FROM (";
            mSQL += " SELECT";
            // The inner query renames nfl.serial and nfld.serial to the _key and _detail_key
            // aliases so the outer SELECT and ORDER BY can refer to them.
            mSQL += string.Format(" nfl.serial AS {0}_key, nfld.serial AS {0}_detail_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", TableName);
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += string.Format(" FROM {0} AS nfl", TableName);
            mSQL += string.Format(" INNER JOIN {0}_detail AS nfld ON nfld.{0}_key = nfl.serial", TableName);
            // The bounds are formatted with the invariant culture as 14-digit yyyyMMddHHmmss text,
            // so string order equals time order. BETWEEN includes both ends, and empty or NULL
            // start times are excluded first.
            mSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mKey, BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            mSQL += mConditionBindOrg;
            mSQL += ") AS mDT1";
            // Ordering by start time and then detail key gives a repeatable order, which the row
            // skipping below relies on to return the same page for the same bounds.
            mSQL += string.Format(" ORDER BY {0}, {1}_detail_key", mKey, TableName);

            #endregion 組 sql

            var mList = new List<netflow_log_All>();
            #region 讀取資料

            using (var command = conn.GetSqlStringCommond(mSQL))
            {
                var mDR = conn.ExecuteReader(command);

                // Count is the 1-based number of the next row to be read.
                var Count = 1; //---計數

                try
                {
                    // The map from property name to column ordinal is built once per query rather
                    // than once per row.
                    var mDict = new Dictionary<string, int>();
                    var props = typeof(netflow_log_All).GetProperties();

                    Array.ForEach(props, p =>
                    {
                        try
                        {
                            // GetOrdinal throws for a name with no matching column. The empty
                            // catch drops that property, so it keeps its default value in every
                            // result.
                            var index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    // Paging is done while reading: rows before starRowNum are skipped, and rows
                    // starRowNum through endRowNum, inclusive, are kept. With 11 and 20, rows 1–10
                    // are skipped, rows 11–20 are added, and the loop stops once row 20 has made
                    // Count 21. Because the end check comes after the add, an endRowNum below
                    // starRowNum still returns the single row at starRowNum.
                    while (mDR.Read())
                    {
                        //---20150224, 盡可能讓 mssql select 只抓需要的 selectrow
                        if (starRowNum > Count++)
                            continue;

                        var mData = new netflow_log_All();
                        Array.ForEach(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });

                        mList.Add(mData);

                        //---讀取直到結束行
                        if (Count > endRowNum)
                            break;
                    }
                }
                finally
                {
                    // After an early break, unread rows remain. Cancelling the command before
                    // closing keeps the reader from having to consume the rest of the result.
                    command.Cancel();
                    mDR.Close();
                }
            }

            #endregion

            #endregion

            // The list is empty when no row falls in the window or when starRowNum exceeds the
            // number of joined rows.
            return mList;
        }

        /// <summary>
        ///     依照 日期區間 回傳清單 (相同時段 by computername), 與上方相同 但查詢歷史區
        /// </summary>
        public List<netflow_log_All> SearchHis(
            DateTime BDateTime
            , DateTime EDateTime
            , Int64 starRowNum
            , Int64 endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            #region SQL

            // Parents are read from the history table, so the key aliases become
            // netflowlog_history_key and netflowlog_history_detail_key, and only properties with
            // those names receive the keys.
            var TableName = "netflowlog_history";

            var mLoggerTable = new[]
            {
                "loginid",
                "sum_in",
                "sum_out",
                "start_datetime",
                "end_datetime"
            };

            var mLoggerDetailTable = new[]
            {
                "nic",
                "type",
                "flow_in",
                "flow_out",
                "internet_in",
                "internet_out",
                "intranet_in",
                "intranet_out"
            };

            var mKey = "start_datetime";

            #region 組織 設定

            string mConditionBindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "nfl", "org_key", sgo);

            #endregion

            #region 組sql

            var CurrestDate = DateTime.Now;

            string mSQL = string.Empty;
            mSQL += "SELECT";
            mSQL += string.Format(" {0}_key, {0}_detail_key, computer_guid, computer_name, org_key, userid, custodian,", TableName);
            mSQL += " CASE";
            mSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE organization_name";
            mSQL += " END AS organization_name,";
            mSQL += " CASE";
            mSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE custodian_org";
            mSQL += " END AS custodian_org,";
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += " FROM (";
            mSQL += " SELECT";
            mSQL += string.Format(" nfl.serial AS {0}_key, nfld.serial AS {0}_detail_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", TableName);
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += string.Format(" FROM {0} AS nfl", TableName);
            // Details have no history table of their own. They stay in netflowlog_detail and still
            // match because LogTransfor copies the original serial onto the history row.
            mSQL += " INNER JOIN netflowlog_detail AS nfld ON nfld.netflowlog_key = nfl.serial"; // 查詢 netflowlog
            mSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mKey, BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            mSQL += mConditionBindOrg;
            mSQL += ") AS mDT1";
            // The ORDER BY uses the history-prefixed detail key alias defined in the inner select.
            mSQL += string.Format(" ORDER BY {0}, {1}_detail_key", mKey, TableName);

            #endregion 組 sql

            var mList = new List<netflow_log_All>();
            #region 讀取資料

            using (var command = conn.GetSqlStringCommond(mSQL))
            {
                var mDR = conn.ExecuteReader(command);

                var Count = 1; //---計數

                try
                {
                    var mDict = new Dictionary<string, int>();
                    var props = typeof(netflow_log_All).GetProperties();

                    Array.ForEach(props, p =>
                    {
                        try
                        {
                            var index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    // This applies the same inclusive, 1-based row window as Search.
                    while (mDR.Read())
                    {
                        //---20150224, 盡可能讓 mssql select 只抓需要的 selectrow
                        if (starRowNum > Count++)
                            continue;

                        var mData = new netflow_log_All();
                        Array.ForEach(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });

                        mList.Add(mData);

                        //---讀取直到結束行
                        if (Count > endRowNum)
                            break;
                    }
                }
                finally
                {
                    command.Cancel();
                    mDR.Close(); //-------------資料集關閉
                }
            }

            #endregion

            #endregion

            return mList;
        }

        /// <summary>
        ///     20150224, updated, netflow_log_All.cs, All Pages very slowly
        ///     這支只能在 MSSQL 跑, 請使用 Search
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<netflow_log_All> SearchBySQLPageList(
            DateTime BDateTime
            , DateTime EDateTime
            , Int64 starRowNum
            , Int64 endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            #region SQL

            // Obsolete with error set to true turns any call to this method into a compile error,
            // so callers go through Search.
            var TableName = "netflowlog";

            var mLoggerTable = new[]
            {
                "loginid",
                "sum_in",
                "sum_out",
                "start_datetime",
                "end_datetime"
            };

            var mLoggerDetailTable = new[]
            {
                "nic",
                "type",
                "flow_in",
                "flow_out",
                "internet_in",
                "internet_out",
                "intranet_in",
                "intranet_out"
            };

            var mKey = "start_datetime";

            #region 組織 設定

            string mConditionBindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "nfl", "org_key", sgo);

            #endregion

            #region 組sql

            var CurrestDate = DateTime.Now;

            string mSQL = string.Empty;
            mSQL += "SELECT";
            mSQL += string.Format(" {0}_key, {0}_detail_key, computer_guid, computer_name, org_key, userid, custodian,", TableName);
            mSQL += " CASE";
            mSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE organization_name";
            mSQL += " END AS organization_name,";
            mSQL += " CASE";
            mSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE custodian_org";
            mSQL += " END AS custodian_org,";
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += " FROM (";
            mSQL += " SELECT";
            // ROW_NUMBER numbers the joined rows by start time on the server. The outer WHERE
            // keeps RowNum starRowNum through endRowNum inclusive, the same 1-based window that
            // Search applies while reading.
            mSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", mKey);
            mSQL += string.Format(" nfl.serial AS {0}_key, nfld.serial AS {0}_detail_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", TableName);
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += string.Format(" FROM {0} AS nfl", TableName);
            mSQL += string.Format(" INNER JOIN {0}_detail AS nfld ON nfld.{0}_key = nfl.serial", TableName);
            mSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mKey, BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            mSQL += mConditionBindOrg;
            mSQL += ") AS mDT1";
            mSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            #endregion 組 sql

            #region 讀取資料

            // conn.GetDataReader turns the paged result directly into the typed list.
            return conn.GetDataReader<netflow_log_All>(mSQL);

            #endregion

            #endregion
        }

        /// <summary>
        ///     透過 keyword, 來進行 filter list
        /// </summary>
        public List<netflow_log_All> FilterData(string mKeyWord, List<netflow_log_All> source, List<netflow_log_All> destination)
        {
            var CurrestDate = DateTime.Now;

            // With a null or empty keyword, the source list object itself is used and returned,
            // not a copy.
            var accessDataList = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // The lock is on the source list while it is scanned, so other code that locks the
                // same list waits until the filtered copy is built.
                lock (accessDataList)
                {
                    // A row is kept when any of the seven text fields contains the keyword,
                    // ignoring case under the invariant culture; for example, the keyword "lan"
                    // matches a nic of "WLAN".
                    accessDataList = source.Where(pv =>
                        pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.nic.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.type.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }
            // destination is cleared and refilled under its own lock, so code that also locks it
            // sees the old or the new contents, not a half-filled list.
            if (destination != null) //---if目標不是null, 就透過 AddRange 加入
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(accessDataList);
                }
            }

            // The result is the filtered copy, or the source list itself when no keyword was
            // given.
            return accessDataList;
        }

        /// <summary>
        /// <para>DelLogDetail 刪除 log</para>
        /// </summary>
        public Result DelLogDetail(string netflowlog_detail_key, BelbeTra.DAL.Trans mTrans)
        {
            // The command must exist before its text is final because AddInParameters attaches the
            // @p parameters to it. The placeholder text is then replaced; for example, "3,7" gives
            // serial in (@p0,@p1).
            var cmd = conn.GetSqlStringCommond("DELETE FROM netflowlog_detail");
            cmd.CommandText = string.Format(@"DELETE FROM netflowlog_detail WHERE serial in ({0}) "
                , AddInParameters(cmd, netflowlog_detail_key));
            // The delete runs inside mTrans, so it commits or rolls back together with the
            // caller's other steps.
            return conn.ExcuteSQLWithResult(cmd, mTrans);
        }

        /// <summary>
        /// <para>DelLog 刪除 log</para>
        /// </summary>
        public Result DelLog(string netflowlog_key, BelbeTra.DAL.Trans mTrans)
        {
            // The statement removes every netflowlog row that has no matching netflowlog_detail
            // row, so running it after DelLogDetail clears parents whose details are all gone.
            var query = string.Format(@"DELETE FROM netflowlog WHERE serial NOT IN (SELECT netflowlog_key FROM netflowlog_detail)"
                , netflowlog_key);
            var cmd = conn.GetSqlStringCommond(query);
            return conn.ExcuteSQLWithResult(cmd, mTrans);
        }

        /// <summary>
        ///<para> DelLogHis 刪除 log history</para>
        /// </summary>
        public Result DelLogHis(string netflowlog_key, BelbeTra.DAL.Trans mTrans)
        {
            // This does the same cleanup for netflowlog_history, matching history serials against
            // netflowlog_detail.netflowlog_key because details of moved rows stay in that table.
            var query = string.Format(@"DELETE FROM netflowlog_history WHERE serial NOT IN (SELECT netflowlog_key FROM netflowlog_detail)"
                , netflowlog_key);
            var cmd = conn.GetSqlStringCommond(query);
            return conn.ExcuteSQLWithResult(cmd, mTrans);
        }

        /// <summary>
        /// Moves the parent rows listed in serial, a comma-separated list, from netflowlog to
        /// netflowlog_history by copying first and deleting only if the copy reported no error
        /// message. errMsg holds the message of the last statement run, and the return value adds
        /// both results' iValue.
        /// </summary>
        public int LogTransfor(string serial, out string errMsg)
        {
            var TableName = "netflowlog";

            // One list drives both the INSERT column list and the SELECT list, so position i in
            // one feeds position i in the other. serial is copied so history rows can still join
            // to netflowlog_detail.
            var mLoggerTable = new[]
            {
                "serial",
                "computer_guid",
                "computer_name",
                "org_key",
                "userid",
                "organization_name",
                "custodian",
                "custodian_org",
                "loginid",
                "sum_in",
                "sum_out",
                "start_datetime",
                "end_datetime"
            };
            #region Insert Into netflowlog_history
            string mSQL = string.Format("INSERT INTO {0}_history (", TableName);
            foreach (var item in mLoggerTable)
                mSQL += string.Format(" {0},", item);
            // This strips the comma after the last column; for example, " serial, computer_guid,"
            // becomes " serial, computer_guid".
            if (mLoggerTable.Length > 0) mSQL = mSQL.TrimEnd(',');
            mSQL += ") ";

            mSQL += "SELECT";
            foreach (var item in mLoggerTable)
                mSQL += string.Format(" {0},", item);
            if (mLoggerTable.Length > 0) mSQL = mSQL.TrimEnd(',');
            mSQL += string.Format(" FROM {0}", TableName);

            // The parameters are attached to this command before its text is assigned, because the
            // IN list needs their generated names.
            var command = new System.Data.SqlClient.SqlCommand();
            mSQL += string.Format(" WHERE serial IN ({0})", AddInParameters(command, serial));
            command.CommandText = mSQL;
            var r = conn.ExcuteSQLWithResult(command);
            errMsg = r.Value;
            #endregion

            #region Delete from netflowlog
            Result r2 = new Result();
            // The delete runs only when the insert returned an empty message, so a failed copy
            // leaves the source rows where they are.
            if (string.IsNullOrEmpty(errMsg))
            {
                mSQL = string.Format("DELETE FROM {0}", TableName);

                // A fresh command is needed because the first already holds @p0 onward, and
                // reusing it would add parameters with the same names again.
                command = new System.Data.SqlClient.SqlCommand();
                mSQL += string.Format(" WHERE serial IN ({0})", AddInParameters(command, serial));
                command.CommandText = mSQL;
                r2 = conn.ExcuteSQLWithResult(command);
                errMsg = r2.Value;
            }
            #endregion

            return r.iValue + r2.iValue;
        }

        private static string AddInParameters(System.Data.IDbCommand cmd, string values)
        {
            var names = new List<string>();
            foreach (var item in (values ?? string.Empty).Split(','))
            {
                var name = "@p" + names.Count;
                var p = cmd.CreateParameter();
                p.ParameterName = name;
                p.Value = item.Trim().Trim('\'');
                cmd.Parameters.Add(p);
                names.Add(name);
            }
            return string.Join(",", names);
        }
    }
}
