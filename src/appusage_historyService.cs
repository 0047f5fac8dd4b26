/*
 * Reads application usage data for a report: distinct process names, details for chosen processes,
 * and a date-ranged, organization-restricted usage list that is paged while it is read. Search
 * builds its SQL as text from fixed column lists, excluded process names, labels from mLng and an
 * authorization clause from SecurityBase. It then maps reader columns onto appusage_history
 * properties by name. FilterData narrows such a list in memory by keyword and can copy the outcome
 * into a caller's list. SearchBySQLPageList is marked obsolete with the error flag set, so any
 * code calling it does not compile.
 */
using BelbeTra.Entity;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using BelbeTraLibrary;
using System.Globalization;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Every query runs through conn, which this class takes from BaseService.
    /// </summary>
    public class appusage_historyService : BaseService
    {

        #region Constructor
        public appusage_historyService() { }
        #endregion

        /// <summary>
        /// ver 7.5.8.2020 [CID00024] Appusage 欄位增加 (只拿歷史的清單當 流程名稱的清單)
        /// </summary>
        /// <returns></returns>
        public DataTable GetProcessForListCID024()
        {
            // DISTINCT with ascending order yields each process name once, sorted, as a one-column
            // table.
            string SAPCommand = "select distinct process from appusage order by process asc";
            SqlCommand Command = new SqlCommand(SAPCommand);
            DataTable DT = this.conn.GetDataTable(Command);
            return DT;
        }

        /// <summary>
        /// ver 7.5.8.2020 [CID00024] Appusage 欄位增加
        /// </summary>
        /// <param name="processKeys"></param>
        /// <returns></returns>
        public IList<appusage_history> GetAppusageList(string processKeys,BelbeTra.DAL.Trans tran)
        {
            IList<appusage_history> Appusage = new List<appusage_history>();
            // processKeys is expected as names already joined by ','. Splitting on that separator
            // and doubling each name's single quotes lets them be rejoined into one IN list, so
            // a','b becomes in ('a','b').
            var processList = (processKeys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None)
                .Select(k => k.Replace("'", "''"));
            var strsql = string.Format(@"select appusage.process,appusage.windowcaption,appusage.description   
                            from appusage where process in ('{0}') ", string.Join("','", processList));
            var dt = this.conn.GetDataTable(strsql);
            // ToString on a DBNull value gives an empty string, so null columns become empty text
            // rather than null.
            foreach (DataRow dr in dt.Rows)
            {
                appusage_history appusage = new appusage_history();
                appusage.process = dr["process"].ToString();
                appusage.windowcaption = dr["windowcaption"].ToString();
                appusage.description = dr["description"].ToString();
                Appusage.Add(appusage);
            }

            return Appusage;
        }

        /// <summary>
        /// ver 7.5.8.2020 [CID00039] 相關功能軟體使用報告欄位調整
        /// [CID00120] 啟動時間 / 使用時間
        /// [CID00122] 因為匯出很慢, 所以來個分頁機制吧
        /// </summary>
        /// <param name="BDateTime"></param>
        /// <param name="EDateTime"></param>
        /// <param name="starRowNum"></param>
        /// <param name="endRowNum"></param>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns>List<appusage_history></returns>
        public List<appusage_history> Search(DateTime BDateTime,DateTime EDateTime,long starRowNum,long endRowNum, 
            string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            // Rows are paged on the client: every matching row is read in order, rows before
            // starRowNum are skipped, and reading stops after endRowNum. Both bounds are 1-based
            // and inclusive. For example, start 11 and end 20 return rows 11 to 20. The query is
            // ordered by uses_date and then serial, so every call reads the rows in the same
            // order and which rows fall on a page does not change between calls.
            var entity = "appusage_history";
            /* DB欄位集 */
            string[] mProps = { "loginid", "process", "process_path", "publisher", "product", "version", "windowcaption", "description", "alltime", "activetime", "uses_date" /* CID00120 */};
            // 用來排序的欄位 and where 使用 方便之後修改
            var uses_date = "uses_date";
            // 組織樹授權用
            string bindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, entity, "organization_key", sgo);
            // 系統進程名稱
            string[] system_process = { "AppM.ls", "Procmang.exe", "WebM.ls", "WebMHK.ls", "ImM.ls", "ImMEx.ls", "PrintJob.ls", "PrintM.ls", "AgtM.ls", "EcyptM.ls", "FileLog.ls", "FileTrnsf.ls", "InvInfo.ls", "ITAgent.exe", "ITAgentSvc.exe", "ITCurUsr.exe", "smss.exe", "smss9x.exe", "lsass.exe", "ITRO.exe", "NetM.ls", "SavEngUI.exe", "SwMsg.ls", "InvDev.ls", "InvNT.ls", "ITFFLock.ls", "ITWP.ls" };
            // 不顯示的內容
            string[] notshow_process = { "ITLicense.exe", "ITSC.exe" };
            // The inner query filters appusage_history by date, process name and organization. The
            // outer query keeps those rows and only swaps raw organization and green-software
            // values for display labels.
            string strsql = string.Empty;
            strsql += "SELECT";
            strsql += string.Format(" serial, computer_guid, computer_name, organization_key, userid, custodian,", entity);
            strsql += " CASE";
            // An empty organization_key shows the PCLIST_DEPARTMENT label from mLng instead of
            // organization_name; custodian_org below gets the same label when it is empty or null.
            strsql += string.Format(" WHEN organization_key = '' THEN N'{0}'", mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strsql += " ELSE organization_name";
            strsql += " END AS organization_name,";
            strsql += " CASE";
            strsql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strsql += " ELSE custodian_org";
            strsql += " END AS custodian_org,";
            strsql += " CASE";
            // Only N'Y' becomes the yes label; any other value, null included, gets the no label.
            // FilterData later matches keywords against these labels.
            strsql += string.Format(" WHEN isgreensoftware = N'Y' THEN N'{0}'", mLng.getString("SYSTEM_BTNLEND_LEND_YES", "是"));
            strsql += string.Format(" ELSE N'{0}'", mLng.getString("SYSTEM_BTNLEND_LEND_NO", "否"));
            strsql += " END AS isgreensoftware,";
            // mProps appears in both the inner and outer SELECT, so any column added to it must
            // exist in appusage_history; it is filled in only if appusage_history has a property
            // of the same name.
            strsql += string.Format(" {0}", string.Join(",", mProps));
            strsql += " FROM (";
            strsql += " SELECT";
            strsql += string.Format(" serial, computer_guid, computer_name, organization_key, userid, organization_name, custodian, custodian_org,", entity);
            strsql += string.Format(" isgreensoftware, ");
            strsql += string.Format("  {0}", string.Join(",", mProps));
            strsql += string.Format(" FROM {0}", entity);
            // The bounds are written as 14-digit, year-first text in the invariant culture, and
            // uses_date is compared as text. BETWEEN therefore includes both bounds and acts as a
            // time range only when uses_date has the same layout. Empty or null uses_date rows are
            // excluded first.
            strsql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", uses_date,BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),EDateTime.ToString("yyyyMMddHHmmss",CultureInfo.InvariantCulture));
            // Both name arrays turn into plain AND process <> 'name' conditions, so each listed
            // process is left out of the report.
            foreach (string process in system_process)
            {
                strsql += string.Format(" AND process <> '{0}'", process);
            }
            foreach (string process in notshow_process)
            {
                strsql += string.Format(" AND process <> '{0}'", process);
            }
            // The authorization text is appended as-is, so it lands at the end of the inner WHERE,
            // just before the derived table closes.
            strsql += bindOrg;
            strsql += ") AS mDT1";
            strsql += string.Format(" ORDER BY {0}, serial", uses_date);

            var mResult = new List<appusage_history>();
            using (var mSQLCmd = conn.GetSqlStringCommond(strsql))
            {
                var mDR = conn.ExecuteReader(mSQLCmd);
                // xFment is the 1-based number of the next row read; it rises by one for every row
                // read, whether skipped or kept.
                int xFment = 1;
                try
                {
                    // Built once per call: maps each appusage_history property name to the ordinal
                    // of the reader column with that name. Properties without such a column stay
                    // out of the map and keep their default values.
                    var mDict = new Dictionary<string, int>();
                    var mPropertyInfoList = typeof(appusage_history).GetProperties();
                    Array.ForEach(mPropertyInfoList, p =>
                    {
                        try
                        {
                            int c1 = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, c1);
                        }
                        catch (Exception)
                        {
                            // 為解決 mDR 取不到 column 時, 會拋出 Exception, 捕捉起來繼續處理
                        }
                    });
                    while (mDR.Read())
                    {
                        // Compares first, then increments: row n is kept when n is at least
                        // starRowNum, and afterwards xFment holds n + 1.
                        if (starRowNum <= xFment++)// 確定資料抓起使位置和筆數正確
                        {
                            var mData = new appusage_history();
                            // mLng is set by hand because no query column supplies it.
                            mData.mLng = mLng;
                            Array.ForEach(mPropertyInfoList, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var db = mDR.GetValue(mDict[p.Name]);
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, db);
                                }
                            });
                            mResult.Add(mData);
                            // 之後要斷開連線
                            if (xFment > endRowNum)
                            {
                                // After row n is kept, xFment is n + 1, so the loop ends once row
                                // endRowNum is kept; start 1 and end 1 return only the first row.
                                // If starRowNum is larger than endRowNum, the row at starRowNum is
                                // still kept before the loop ends, so exactly one row comes back
                                // when that row exists.
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // With ADO.NET readers, cancelling the command before Close lets the reader
                    // skip the unread rows left behind when the loop breaks early.
                    mSQLCmd.Cancel();
                    mDR.Close();
                }
            }
            // A date range that matches nothing, or a starRowNum past the last matching row,
            // returns an empty list.
            return mResult;
        }

        /// <summary>
        /// ver 7.5.8.2020 [CID00039] 相關功能軟體使用報告欄位調整
        /// 弊病 : MSSQL 專用的分頁, 下次一定要寫出跨資料庫的作法,  所以暫時不幫 MySQL 開發可以使用的
        /// [CID00122] 因為匯出很慢, 所以來個分頁機制吧
        /// </summary>
        /// <param name="BDateTime"></param>
        /// <param name="EDateTime"></param>
        /// <param name="starRowNum"></param>
        /// <param name="endRowNum"></param>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<appusage_history> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            // Same query shape as Search, but it reads the appusage table with a shorter column
            // list and pages on the server instead of while reading.
            var entity = "appusage";
            /* DB欄位集 */
            string[] mProps = { "loginid", "process", "windowcaption", "description" ,"alltime","activetime", "uses_date" /* CID00120 */};
            // 用來排序的欄位 and where 使用 方便之後修改
            var uses_date = "uses_date";
            // 組織樹授權用
            string bindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, entity, "organization_key", sgo);
            // 系統進程名稱
            string[] system_process = { "AppM.ls", "Procmang.exe", "WebM.ls", "WebMHK.ls", "ImM.ls", "ImMEx.ls", "PrintJob.ls", "PrintM.ls", "AgtM.ls", "EcyptM.ls", "FileLog.ls", "FileTrnsf.ls", "InvInfo.ls", "ITAgent.exe", "ITAgentSvc.exe", "ITCurUsr.exe", "smss.exe", "smss9x.exe", "lsass.exe", "ITRO.exe", "NetM.ls", "SavEngUI.exe", "SwMsg.ls", "InvDev.ls", "InvNT.ls","ITFFLock.ls", "ITWP.ls" };
            // 不顯示的內容
            string[] notshow_process = { "ITLicense.exe", "ITSC.exe" };
            string strsql = string.Empty;
            strsql += "SELECT";
            strsql += string.Format(" serial, computer_guid, computer_name, organization_key, userid, custodian,", entity);
            strsql += " CASE";
            strsql += string.Format(" WHEN organization_key = '' THEN N'{0}'", mLng.getUserString("", "未歸屬組織"));
            strsql += " ELSE organization_name";
            strsql += " END AS organization_name,";
            strsql += " CASE";
            strsql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("", "未歸屬組織"));
            strsql += " ELSE custodian_org";
            strsql += " END AS custodian_org,";
            strsql += " CASE";
            strsql += string.Format(" WHEN isgreensoftware = N'Y' THEN N'{0}'", mLng.getUserString("", "是"));
            strsql += string.Format(" ELSE N'{0}'", mLng.getUserString("", "否"));
            strsql += " END AS isgreensoftware,";
            strsql += string.Format(" {0}", string.Join(",", mProps));
            strsql += " FROM (";
            strsql += " SELECT";
            // RowNum numbers the filtered rows by uses_date alone; the outer WHERE keeps RowNum
            // from starRowNum to endRowNum, both inclusive, so start 1 and end 50 give up to fifty
            // rows.
            strsql += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", uses_date);
            strsql += string.Format(" serial, computer_guid, computer_name, organization_key, userid, organization_name, custodian, custodian_org,", entity);
            strsql += string.Format(" isgreensoftware, ");
            strsql += string.Format("  {0}", string.Join(",", mProps));
            strsql += string.Format(" FROM {0}", entity);
            strsql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", uses_date, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            foreach (string process in system_process)
            {
                strsql += string.Format(" AND process <> '{0}'", process);
            }
            foreach (string process in notshow_process)
            {
                strsql += string.Format(" AND process <> '{0}'", process);
            }
            strsql += bindOrg;
            strsql += ") AS mDT1";
            strsql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            return conn.GetDataReader<appusage_history>(strsql);
        }

        /// <summary>
        /// ver 7.5.8.2020 [CID00039] 相關功能軟體使用報告欄位調整
        /// [CID00120] 啟動時間 / 使用時間
        /// [CID00122] 因為匯出很慢, 所以來個分頁機制吧
        /// </summary>
        /// <param name="mKeyWord"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public List<appusage_history> FilterData(string mKeyWord, List<appusage_history> source, List<appusage_history> destination)
        {
            // With a null or empty keyword, nothing is filtered and result is the source list
            // itself, not a copy.
            var result = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // The lock is taken on the source list object while it is enumerated; it only
                // holds off other code that locks the same list.
                lock (result)
                {
                    result = source.Where((pv) =>
                    {   //CID00118 - 1585 - 相關功能軟體使用報告，查詢造成無法降冪
                        // A row is kept when any of these thirteen text fields contains the
                        // keyword, ignoring case under the invariant culture. After Search,
                        // isgreensoftware holds the yes or no label, so a keyword matching that
                        // label matches too.
                        return pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.process.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.windowcaption.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.publisher.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.product.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.version.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.description.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.isgreensoftware.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        /* CID00120 */;
                    }).ToList();
                }
            }

            // When destination is given, it is cleared and refilled with result under its own
            // lock. Because result can be source itself, passing one list as both source and
            // destination with an empty keyword leaves that list empty.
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
    }
}
