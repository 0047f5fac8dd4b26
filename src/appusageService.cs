/*
 * Reads application-usage records from the appusage table for display. It provides distinct
 * process names for a drop-down, detail rows for a set of process names, and a date-range report.
 * The report leaves out a fixed list of process names, restricts rows by the caller's organization
 * condition and pages on the client. FilterData then narrows a result list by a keyword across
 * twelve text fields and can copy the result into a shared list. SearchBySQLPageList is a
 * server-side paging form of the same report, but its Obsolete attribute makes any call a compile
 * error, so callers use Search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using System.Data.SqlClient;
using System.Globalization;
namespace BelbeTra.BLL
{
    /// <summary>
    /// Service over the appusage table; every query runs through the conn object inherited from
    /// BaseService.
    /// </summary>
    public class appusageService : BaseService
    {

        /// <summary>
        /// 取得 下拉選單 軟體執行程式
        /// </summary>
        public DataTable GetProcessForListCID024()
        {
            // Distinct and ascending, so each process name appears once, in sorted order.
            DbCommand SqlCmd = new SqlCommand("select distinct process from appusage order by process asc");
            return conn.GetDataTable(SqlCmd);
        }
        public IList<appusage> GetAppusageList(string processKeys, Trans tran)
        {
            IList<appusage> lst = new List<appusage>();
            // The input is expected as names joined by "','", the form used inside a quoted IN
            // list; for example "a.exe','b.exe" splits into two keys. A null input becomes one
            // empty key.
            string[] keys = (processKeys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            SqlCommand SqlCmd = new SqlCommand();
            List<string> paramNames = new List<string>();
            for (int k = 0; k < keys.Length; k++)
            {
                // Each key gets its own parameter, @process0, @process1 and so on, so the two-key
                // example yields "in (@process0,@process1)" and the names never enter the SQL
                // text.
                string paramName = "@process" + k;
                SqlCmd.Parameters.AddWithValue(paramName, keys[k]);
                paramNames.Add(paramName);
            }
            SqlCmd.CommandText = string.Format(@"select appusage.process,appusage.windowcaption,appusage.description   
                            from appusage where process in ({0}) ", string.Join(",", paramNames));
            var dt = conn.GetDataTable(SqlCmd);
            foreach (DataRow dr in dt.Rows)
            {
                appusage dev = new appusage();
                // ToString turns a DBNull column into an empty string, so no field of the entity
                // is left null.
                dev.process = dr["process"].ToString();
                dev.windowcaption = dr["windowcaption"].ToString();
                dev.description = dr["description"].ToString();
                lst.Add(dev);
            }
            return lst;
        }
        /// <summary> query 模式 會一次 下大量 RAM -- 請直接用 T-SQL 搜尋分頁 -- 若有 傳遞 paging 指令 , case : 救急</summary>
        /// <param name="BDateTime"></param><param name="EDateTime"></param>
        /// <returns></returns>
        public List<appusage> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            string TableName = "appusage";
            // Columns copied unchanged from the inner query to the outer select; appusage
            // properties with matching names are filled by the reader loop below, so any name
            // added here must exist in the appusage table.
            var cols = new string[] {
                "loginid",
                "process",
                "process_path",
                "publisher",
                "product",
                "version",
                "windowcaption",
                "description",
                "alltime",
                "activetime",
                "uses_date" };

            // uses_date is both the range filter and the primary sort key.
            var repObjCol = "uses_date";

            // The returned SQL text is appended verbatim after the last exclusion clause inside
            // the subquery, so it must either be empty or continue the WHERE clause.
            var customCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "organization_key", sgo);
            // Process names left out of the report; each one becomes its own "AND process <> ..."
            // clause in the inner WHERE.
            string[] FilterArr = { "AppM.ls", "Procmang.exe", "WebM.ls", "WebMHK.ls", "ImM.ls", "ImMEx.ls", "PrintJob.ls", "PrintM.ls",
                "AgtM.ls","EcyptM.ls","FileLog.ls","FileTrnsf.ls","InvInfo.ls","ITAgent.exe","ITAgentSvc.exe","ITCurUsr.exe","smss.exe","smss9x.exe","lsass.exe","ITRO.exe",
                "NetM.ls","SavEngUI.exe","SwMsg.ls","InvDev.ls","InvNT.ls","ITFFLock.ls","ITWP.ls"};
            string[] FilterArr_SC = { "ITLicense.exe", "ITSC.exe" };
            var bDT1 = DateTime.Now;
            string sqlCmdStr = string.Empty;
            sqlCmdStr += "SELECT";
            sqlCmdStr += " serial, computer_guid, computer_name, organization_key, userid, custodian,";
            sqlCmdStr += string.Format(" CASE");
            // Rows with an empty organization key show a localized fallback label, taken from mLng
            // with the given default, instead of their stored organization name.
            sqlCmdStr += string.Format(" WHEN organization_key = '' THEN N'{0}'", mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sqlCmdStr += string.Format(" ELSE organization_name");
            sqlCmdStr += string.Format(" END AS organization_name,");
            sqlCmdStr += string.Format(" CASE");
            // The custodian organization falls back to the same label when it is empty or NULL.
            sqlCmdStr += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sqlCmdStr += string.Format(" ELSE custodian_org");
            sqlCmdStr += string.Format(" END AS custodian_org,");
            sqlCmdStr += string.Format(" CASE");
            // Only the exact value 'Y' shows as yes; any other value, NULL included, shows as no.
            sqlCmdStr += string.Format(" WHEN isgreensoftware = N'Y' THEN N'{0}'", mLng.getString("SYSTEM_BTNLEND_LEND_YES", "是"));
            sqlCmdStr += string.Format(" ELSE N'{0}'", mLng.getString("SYSTEM_BTNLEND_LEND_NO", "否"));
            sqlCmdStr += string.Format(" END AS isgreensoftware,");
            sqlCmdStr += string.Format(" {0}", string.Join(",", cols));
            // The inner query does the filtering and the outer one only relabels columns, so every
            // column the outer select names must also be listed in the inner select.
            sqlCmdStr += " FROM (";
            sqlCmdStr += " SELECT";
            sqlCmdStr += string.Format(" serial, computer_guid, computer_name, organization_key, userid, organization_name, custodian, custodian_org,");
            sqlCmdStr += string.Format(" isgreensoftware, {0}", string.Join(",", cols));
            sqlCmdStr += string.Format(" FROM {0}", TableName);
            // Both bounds are 14-digit yyyyMMddHHmmss strings built with the invariant culture.
            // Because the width is fixed, comparing the uses_date text with BETWEEN orders the
            // same way as the times, and both ends are included. Empty and NULL dates are excluded
            // first.
            sqlCmdStr += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", repObjCol, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            //排除的軟體
            foreach (var s in FilterArr)
            {
                sqlCmdStr += string.Format(" AND process <> '{0}'", s);
            }
            foreach (var s in FilterArr_SC)
            {
                sqlCmdStr += string.Format(" AND process <> '{0}'", s);
            }
            //排除的軟體
            sqlCmdStr += customCondition;
            sqlCmdStr += ") AS mDT1";
            // serial breaks ties between equal uses_date values, so the row order, and with it
            // which rows fall in a page, repeats across calls on unchanged data.
            sqlCmdStr += string.Format(" ORDER BY {0}, serial", repObjCol);

            List<appusage> lst_data = new List<appusage>();

            using (var cmd = conn.GetSqlStringCommond(sqlCmdStr))
            {
                // Every matching row is streamed from the reader; paging is done by counting rows
                // here, not in SQL.
                var mDR = this.conn.ExecuteReader(cmd);
                int i = 1;
                try
                {
                    // Dict maps each appusage property name to the ordinal of the result column
                    // with the same name. GetOrdinal throws when a name has no column, and the
                    // empty catch drops that property, so only matching properties are filled
                    // later.
                    var Dict = new Dictionary<string, int>();
                    var pi = typeof(appusage).GetProperties();
                    Array.ForEach(pi, p =>
                    {
                        try
                        {
                            var ord = mDR.GetOrdinal(p.Name);
                            Dict.Add(p.Name, ord);
                        }
                        catch (Exception) { }

                    });
                    while (mDR.Read())
                    {
                        // i is the 1-based number of the current row and is incremented on every
                        // row, so rows before starRowNum are skipped. With starRowNum 3 and
                        // endRowNum 5, rows 1 and 2 are skipped, rows 3, 4 and 5 are added, and
                        // after row 5 i is 6, so the loop stops.
                        if (starRowNum > i++)
                        {
                            continue;
                        }
                        var mData = new appusage();
                        mData.mLng = mLng;
                        Array.ForEach(pi, p =>
                        {
                            if (Dict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(Dict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });
                        lst_data.Add(mData);
                        // Checked only after a row is added, so once starRowNum is reached at
                        // least one row is returned even when endRowNum is smaller.
                        if (i > endRowNum)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // Cancelling the command before closing lets the reader close after an early
                    // break without reading the remaining rows; the finally block does this even
                    // when mapping throws.
                    cmd.Cancel();
                    mDR.Close();
                }
            }
            return lst_data;
        }
        /// <summary> 將List<T> 內的資料 , 透過 foreach 進行資料間的傳遞合併</summary>
        /// <param name="mKeyWord">過濾條件</param>
        /// <param name="source">來源</param>
        /// <param name="destination">目標</param>
        /// <returns></returns>
        public List<appusage> FilterData(string mKeyWord, List<appusage> source, List<appusage> destination)
        {
            var bDT1 = DateTime.Now;
            // With a null or empty keyword, the source list itself is returned, not a copy.
            var FD_List = source;
            if (!String.IsNullOrEmpty(mKeyWord))
            {
                // Filtering holds a lock on the source list object, so code that locks the same
                // list cannot change it mid-scan; the result is a new list.
                lock (source) { FD_List = source.Where(pv =>
                {
                    // A row matches when any of the twelve fields contains the keyword, ignoring
                    // case under the invariant culture; for example the keyword "abc" matches a
                    // process named "ABCD.EXE".
                    bool IsCond =
                    pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.process.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.windowcaption.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.publisher.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.product.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.version.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.description.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                    pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                    return IsCond;
                }).ToList();
                }
            }
            if (destination != null)
            {
                // destination is cleared and refilled under its own lock, so readers that lock it
                // see either the old contents or the full new ones. A null destination is left
                // alone, and only the return value carries the result.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(FD_List);
                }
            }
            return FD_List;
        }
        /// <summary>
        /// 這支只能在 MSSQL 跑, 請使用 Search
        /// </summary>
        /// <param name="BDateTime"></param><param name="EDateTime"></param><param name="starRowNum"></param><param name="endRowNum"></param><param name="mUserKey"></param><param name="sgo"></param><param name="mLng"></param>
        /// <returns></returns>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<appusage> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            // Because the Obsolete attribute passes true, any call to this method fails to
            // compile. The body is a server-side paging form of Search with a shorter column list.
            string TableName = "appusage";
            var cols = new string[] {
                "loginid",
                "process",
                "windowcaption",
                "description",
                "alltime",
                "activetime",
                "uses_date" };

            var repObjCol = "uses_date";

            var customCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "organization_key", sgo);
            string[] FilterArr = { "AppM.ls", "Procmang.exe", "WebM.ls", "WebMHK.ls", "ImM.ls", "ImMEx.ls", "PrintJob.ls", "PrintM.ls",
                "AgtM.ls","EcyptM.ls","FileLog.ls","FileTrnsf.ls","InvInfo.ls","ITAgent.exe","ITAgentSvc.exe","ITCurUsr.exe","smss.exe","smss9x.exe","lsass.exe","ITRO.exe",
                "NetM.ls","SavEngUI.exe","SwMsg.ls","InvDev.ls","InvNT.ls","ITFFLock.ls","ITWP.ls"};
            string[] FilterArr_SC = { "ITLicense.exe", "ITSC.exe" };
            var bDT1 = DateTime.Now;
            string sqlCmdStr = string.Empty;
            sqlCmdStr += "SELECT";
            sqlCmdStr += " serial, computer_guid, computer_name, organization_key, userid, custodian,";
            sqlCmdStr += string.Format(" CASE");
            // These labels come from getUserString with an empty key, so only the default text
            // passed in decides what is shown.
            sqlCmdStr += string.Format(" WHEN organization_key = '' THEN N'{0}'", mLng.getUserString("", "未歸屬組織"));
            sqlCmdStr += string.Format(" ELSE organization_name");
            sqlCmdStr += string.Format(" END AS organization_name,");
            sqlCmdStr += string.Format(" CASE");
            sqlCmdStr += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("", "未歸屬組織"));
            sqlCmdStr += string.Format(" ELSE custodian_org");
            sqlCmdStr += string.Format(" END AS custodian_org,");
            sqlCmdStr += string.Format(" CASE");
            sqlCmdStr += string.Format(" WHEN isgreensoftware = N'Y' THEN N'{0}'", mLng.getUserString("", "是"));
            sqlCmdStr += string.Format(" ELSE N'{0}'", mLng.getUserString("", "否"));
            sqlCmdStr += string.Format(" END AS isgreensoftware,");
            sqlCmdStr += string.Format(" {0}", string.Join(",", cols));
            sqlCmdStr += " FROM (";
            sqlCmdStr += " SELECT";
            // ROW_NUMBER numbers the filtered rows by uses_date inside the subquery, and the outer
            // WHERE keeps RowNum from starRowNum to endRowNum inclusive, so paging happens in SQL
            // rather than on the client.
            sqlCmdStr += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", repObjCol);
            sqlCmdStr += string.Format(" serial, computer_guid, computer_name, organization_key, userid, organization_name, custodian, custodian_org,");
            sqlCmdStr += string.Format(" isgreensoftware, {0}", string.Join(",", cols));
            sqlCmdStr += string.Format(" FROM {0}", TableName);
            sqlCmdStr += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", repObjCol, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            //排除的軟體
            foreach (var s in FilterArr)
            {
                sqlCmdStr += string.Format(" AND process <> '{0}'", s);
            }
            foreach (var s in FilterArr_SC)
            {
                sqlCmdStr += string.Format(" AND process <> '{0}'", s);
            }
            //排除的軟體
            sqlCmdStr += customCondition;
            sqlCmdStr += ") AS mDT1";
            sqlCmdStr += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            // GetDataReader maps the paged rows to appusage objects.
            return conn.GetDataReader<appusage>(sqlCmdStr);
        }
    }
}
