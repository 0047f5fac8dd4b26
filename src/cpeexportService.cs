/*
 * Builds CPE export lists for inventoried software and hotfixes. It loads the cpe_dictionary
 * table, either from INSERT value text or by SqlBulkCopy, and queries installed software from the
 * belbetra and software tables, filtered by OS and by the caller's bound organizations. It then
 * fills each software row's cpe23 and cpetitle through a fixed sequence of SQL join passes. Each
 * pass writes only into rows that are still unmatched, so earlier passes win and the call order in
 * getCPEData and getCPEData1 decides the result. An optional fuzzy pass scores word combinations
 * of the product name against cpe_product, settings come from the parameters table, and finished
 * lists are stored in cpe_export_list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Transactions;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Data access for CPE matching and export; every query runs through the inherited conn, and
    /// SQL text is assembled with string.Format, with user-supplied values passed through
    /// escapeSQL.
    /// </summary>
    public class cpeexportService : BaseService
    {
        /// <summary>
        /// Holds the whole cpe_dictionary snapshot (serial, title, cpe23, vendor, product, version)
        /// that mergeCPECandidation searches in memory; each call to that method replaces it.
        /// </summary>
        System.Data.DataTable dtCPEDictionary = new System.Data.DataTable();
        public cpeexportService() { }

        /// <summary>
        /// Empties cpe_dictionary so that a reload through InsertCPEDataToDB or
        /// InsertCPEDataToDB_BulkCopy starts from an empty table.
        /// </summary>
        public int truncateCPEDictionary()
        {
            string strSQL = @"truncate table cpe_dictionary; ";

            return conn.ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// Inserts one or more rows into cpe_dictionary; strValue must be comma-joined tuples of 14
        /// values in the column order listed in the statement.
        /// </summary>
        public int InsertCPEDataToDB(string strValue)
        {
            int iResult = 0;

            // Trim(',') removes leading and trailing commas, so a caller can append "(...)," for
            // every row and pass the string unchanged, e.g. "(a,...),(b,...)," becomes
            // "(a,...),(b,...)".
            string strSQL = string.Format(@"
INSERT INTO cpe_dictionary (serial, cpetitle, cpe23, cpe_part, cpe_vendor, cpe_product, cpe_version, cpe_update, cpe_edition, cpe_language, cpe_sw_edition, cpe_target_sw, cpe_target_hw, cpe_other) 
    VALUES {0};", strValue.Trim(','));

            DbCommand cmd = conn.GetSqlStringCommond(strSQL);

            iResult += conn.ExecuteNonQuery(cmd);

            return iResult;
        }


        /// <summary>
        /// Runs the given SQL text unchanged as one command; the caller supplies the complete
        /// statement.
        /// </summary>
        public int InsertCPEDataToDB1(string cmd)
        {
            int iResult = 0;

            DbCommand cmd1 = conn.GetSqlStringCommond(cmd);

            iResult += conn.ExecuteNonQuery(cmd1);

            return iResult;
        }

        /// <summary>
        /// Bulk-loads a DataTable into cpe_dictionary inside a transaction that may run for up to
        /// 120 minutes; the return value is always 0, and failures surface as exceptions.
        /// </summary>
        public int InsertCPEDataToDB_BulkCopy(DataTable dtData)
        {
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromMinutes(120)))
            {
                // The connection is opened inside the TransactionScope, so it enlists in the
                // ambient transaction and the copied rows commit only after Complete and the
                // dispose of the scope.
                using (SqlConnection sqlConn = new SqlConnection(ConnectionManager.ConnectionString))
                {
                    sqlConn.Open();

                    // No ColumnMappings are set, so SqlBulkCopy maps columns by ordinal: dtData's
                    // columns must appear in cpe_dictionary's column order.
                    using (var sqlBulkCopy = new SqlBulkCopy(sqlConn))
                    {
                        sqlBulkCopy.BatchSize = 10000; // 設置每批次插入的行數
                        sqlBulkCopy.BulkCopyTimeout = 0; // 設置為 0 表示無限制超時
                        sqlBulkCopy.NotifyAfter = 0; // 設置為 0 可以減少進度通知
                        sqlBulkCopy.SqlRowsCopied += (o, args) =>
                        {
                        };

                        sqlBulkCopy.DestinationTableName = "cpe_dictionary";

                        sqlBulkCopy.WriteToServer(dtData);
                    }

                    // Complete must run after WriteToServer returns; if WriteToServer throws, the
                    // scope is disposed without Complete and the copied rows roll back.
                    ts.Complete();
                }
            }

            return 0;
        }

        /// <summary>
        /// 取得CPE資料
        /// </summary>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="iJoinType"></param>
        /// <param name="oid"></param>
        /// <param name="oname"></param>
        /// <param name="configinfo"></param>
        /// <returns></returns>
        public DataTable getCPEData1(string mUserKey, security_group_organizationService sgo, int iJoinType, string oid, string oname, string configinfo)
        {
            // Older matching pipeline: one aggregated software list followed by the mergeTable
            // passes, where getCPEData uses getBelbeTraSoftwareData and mergeBelbeTraAndCPEData
            // instead.
            DataTable AssetList = new DataTable();

            string strJoinType = string.Empty;

            // Any iJoinType other than 0 or 1 leaves strJoinType empty, so no OS filter is
            // applied.
            switch (iJoinType)
            {
                case 0: // CPE 應用程式
                    strJoinType = "AND os LIKE 'windows server%' ";
                    break;
                case 1: // CPE 作業系統
                    strJoinType += "AND os NOT LIKE 'windows server%' ";
                    break;
            }

            // The returned organization condition is spliced in as {3} after the OS filter inside
            // the WHERE clause, so it must be an SQL fragment that fits there or an empty string.
            string strOrgList = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "belbetra",
                                    "organization_key", sgo);

            // Every software row counts as 1, and SUM(cnt) gives the number of installs per
            // product, vendor, version and ENGNamingRate; empty names become 'N/A', and oid and
            // oname are echoed as constant columns. On SQL Server, ENGNamingRate is 100 minus the
            // result of dbo.IsContainChinese over the space-stripped name divided by that name's
            // length, as a percentage; on MySQL it is 0.
            string strSQL = string.Format(@"
  SELECT 'N' AS selected, '{0}' AS oid, '{1}' AS oname, SUM(cnt) AS quantity,          
         CASE WHEN ISNULL(belbetra_product, '') = '' THEN 'N/A' ELSE belbetra_product END AS product, 
		 CASE WHEN ISNULL(belbetra_vendor, '') = '' THEN 'N/A' ELSE belbetra_vendor END AS vendor, 
		 CASE WHEN ISNULL(belbetra_version, '') = '' THEN 'N/A' ELSE belbetra_version END AS version,
         ENGNamingRate 
    FROM (
              SELECT 1 AS cnt, 
                     s.software AS belbetra_product, s.publisher AS belbetra_vendor, s.version as belbetra_version,
		             {4} AS ENGNamingRate
                FROM belbetra 
          INNER JOIN software s on s.belbetra_serial = belbetra.serial
               WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' 
			         AND ISNULL(s.software, '') != ''
                     {2}
                     {3}
					 -- AND s.publisher NOT IN ('LIGHT STAR INFORMATION CO., LTD.', 'Talnevan Info., Inc.', 'Talnevan Information', 'Talnevan, Inc.', 'Talnevant, Inc.', 'BelbeTra, Inc.')
		 )tb
GROUP BY belbetra_product, belbetra_vendor, belbetra_version, cnt, ENGNamingRate; ", escapeSQL(oid), escapeSQL(oname), strJoinType, strOrgList, SQL.getDAL().isMySQL ? "0" : "100 - CONVERT(decimal(18, 2), CONVERT(float, ROUND(CONVERT(decimal, dbo.IsContainChinese(REPLACE(s.software, ' ', '')))/CONVERT(decimal, LEN(REPLACE(s.software, ' ', ''))),4))*100)");

            AssetList = conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));

            // These columns start as DBNull; the merge passes below fill only rows whose cpetitle
            // is still null or empty.
            AssetList.Columns.Add("cpe23");
            AssetList.Columns.Add("cpetitle");

            //先找belbetra CPE 字典檔 (package 下篩選有一起清冊的)
            AssetList = mergeTable(strJoinType, 0, @"INNER JOIN cpe_common_software c1 ON c1.publisher = s.publisher AND c1.software = s.software AND c1.version = s.version", "", AssetList);

            //找有一起的 BELBETRA CPE字典檔
            AssetList = mergeTable(strJoinType, 1, @"INNER JOIN cpe_dictionary c1 on c1.cpe_vendor = cvm.cpe_vendor AND c1.cpetitle = s.software", "", AssetList);
            // Passes with iJoinVendor 1 go through cpe_vendor_mapping and run first, so a
            // vendor-confirmed match takes priority over the title-only passes further down.
            AssetList = mergeTable(strJoinType, 1, @"INNER JOIN cpe_dictionary c1 on c1.cpe_vendor = cvm.cpe_vendor AND c1.cpetitle = s.software + ' ' + s.version", "", AssetList);
            AssetList = mergeTable(strJoinType, 1, "INNER JOIN cpe_dictionary c1 on c1.cpe_vendor = cvm.cpe_vendor AND c1.cpetitle = s.publisher + ' ' + s.software", "", AssetList);
            AssetList = mergeTable(strJoinType, 1, "INNER JOIN cpe_dictionary c1 on c1.cpe_vendor = cvm.cpe_vendor AND c1.cpetitle = s.publisher + ' ' + s.software + ' ' + s.version", "", AssetList);
            AssetList = mergeTable(strJoinType, 1, @"INNER JOIN cpe_dictionary c1 on c1.cpe_vendor = cvm.cpe_vendor AND c1.cpe_product = REPLACE(s.software, ' ', '_')", "", AssetList);

            // The unmapped passes match on title or product alone, covering rows the vendor-mapped
            // passes left empty: the bare name, name plus version, publisher plus name, all three,
            // and the name with spaces as underscores.
            AssetList = mergeTable(strJoinType, 0, "INNER JOIN cpe_dictionary c1 on c1.cpetitle = s.software", "", AssetList);
            AssetList = mergeTable(strJoinType, 0, "INNER JOIN cpe_dictionary c1 on c1.cpetitle = s.software + ' ' + s.version", "", AssetList);
            AssetList = mergeTable(strJoinType, 0, "INNER JOIN cpe_dictionary c1 on c1.cpetitle = s.publisher + ' ' + s.software", "", AssetList);
            AssetList = mergeTable(strJoinType, 0, "INNER JOIN cpe_dictionary c1 on c1.cpetitle = s.publisher + ' ' + s.software + ' ' + s.version", "", AssetList);
            AssetList = mergeTable(strJoinType, 0, "INNER JOIN cpe_dictionary c1 on c1.cpe_product = replace(s.software, ' ', '_')", "", AssetList);
            // configinfo is a comma list: the first part starting with Y enables fuzzy matching,
            // the second is a similarity threshold in percent, and the third is the minimum
            // ENGNamingRate.
            if (configinfo.StartsWith("Y"))  //下拉直接為Y
            {
                // The percent threshold is scaled to the 0..1 range that getSimilarity returns,
                // e.g. "Y,80,30" gives 0.8.
                double dSimilarityScore = configinfo.Split(',')[1] != null ? double.Parse(configinfo.Split(',')[1]) / 100 : 1;

                AssetList = mergeCPECandidation(strJoinType, 0, @"INNER JOIN cpe_dictionary c1 on c1.cpe_product = REPLACE(s.software, ' ', '_')", AssetList, dSimilarityScore);
            }

            // Index 2 is read whatever the first part is, so configinfo must always have at least
            // three comma-separated parts.
            int iValue = configinfo.Split(',')[2] != null ? int.Parse(configinfo.Split(',')[2]) : 0;
            // Keeps a row if its naming rate reaches the minimum or it already has a CPE title;
            // unmatched rows hold DBNull in cpetitle and fail the second test, so with "N,0,50" an
            // unmatched row with rate 40 is dropped.
            DataRow[] selectedRows = AssetList.Select("ENGNamingRate >= " + iValue + " OR cpetitle <> ''");
            // CopyToDataTable throws on an empty array, so an empty result falls back to Clone,
            // which keeps the schema with no rows.
            AssetList = selectedRows.Length > 0 ? selectedRows.CopyToDataTable() : AssetList.Clone();

            //通過清冊合併後, cpetitle & cpe23為空值得補上'N/A'
            foreach (DataRow AssetListRow in AssetList.Rows)
            {
                if (string.IsNullOrEmpty(AssetListRow["cpetitle"].ToString()))
                {
                    AssetListRow["cpetitle"] = "N/A";
                    AssetListRow["cpe23"] = "N/A";
                }
            }

            // ToTable materializes the sorted view as a new table, so the caller receives rows in
            // descending cpetitle order.
            AssetList.DefaultView.Sort = "cpetitle DESC";
            AssetList = AssetList.DefaultView.ToTable();

            return AssetList;
        }

        /// <summary>
        /// 取得CPE設定
        /// </summary>
        /// <returns></returns>
        public Hashtable getCPEDataSetting()
        {
            // Returns at most these keys: oid, oname and api_key from cpe_info, plus
            // cpe_api_server and cpe_api_client; any other cpe parameter is ignored.
            Hashtable resultData = new Hashtable();
            string strSQL = string.Format(@"
SELECT parameter, value 
FROM parameters
WHERE parameter LIKE 'cpe_%'; ");

            DataTable dtResult = conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));

            if (dtResult.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dtResult.Rows)
                {
                    string name = dataRow["parameter"].ToString();
                    string value = dataRow["value"].ToString();
                    switch (name)
                    {
                        case "cpe_info":
                            if (string.IsNullOrEmpty(value))
                                continue;

                            // cpe_info is stored as "oid||oname" or "oid||oname||api_key", e.g.
                            // "7||Org||k1" gives oid 7, oname Org and api_key k1; a value with no
                            // "||" fails on index 1.
                            string[] strValueList = value.Split(new string[] { "||" }, StringSplitOptions.None);
                            // Hashtable.Add throws on a duplicate key, so each of these parameters
                            // must occur at most once in the query result.
                            resultData.Add("oid", strValueList[0]);
                            resultData.Add("oname", strValueList[1]);
                            if (strValueList.Length > 2)
                                resultData.Add("api_key", strValueList[2]);
                            continue;
                        case "cpe_api_server":
                        case "cpe_api_client":
                            resultData.Add(name, value);
                            continue;
                    }
                }
            }

            return resultData;
        }

        /// <summary>
        /// Overwrites cpe_info; getCPEDataSetting later splits this value on "||", so data should
        /// use that layout.
        /// </summary>
        public int saveDataSetting(String data)
        {
            string strSQL = string.Format(@"
UPDATE parameters
   SET value = '{0}'
 WHERE parameter = 'cpe_info'; ", escapeSQL(data));

            return conn.ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// 儲存匯出軟體清冊結果
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public Result saveExportResult(DataTable dt, int iFunctionType, int iAssetType, int iExportType, string strAuthor)
        {
            // Replaces the saved export for one function type and asset type with the rows of dt;
            // any exception sets Error and returns without rethrowing.
            Result result = new Result();
            result.Error = false;

            try
            {
                // One timestamp, formatted to milliseconds, is shared by every row of this save,
                // so the rows of one export can be grouped by create_date.
                string strNowDate = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                // The delete runs as its own call before the inserts, and the inserts run only if
                // it reported no error.
                string strSQL = string.Format(@"
DELETE FROM cpe_export_list 
      WHERE function_type = '{0}' AND asset_type = '{1}'; ", iFunctionType, iAssetType);

                result = conn.ExcuteSQLWithResult(strSQL);

                if (!result.Error)
                {
                    StringBuilder strInsertSQL = new StringBuilder();

                    // Function type 0 expects the columns produced by getCPEData (product, vendor,
                    // version, cpetitle, cpe23), and type 1 expects kbid from getKBIDData; columns
                    // of the other type are stored as empty strings.
                    foreach (DataRow dr in dt.Rows)
                    {
                        strSQL = string.Format(@"
INSERT INTO cpe_export_list (serial, cpe_oid, cpe_oname, cpe_quantity, cpe_product, cpe_vendor, cpe_version, cpetitle, cpe23, 
                             kbid, create_date, function_type, asset_type, export_type, author)
                     VALUES ({0}, N'{1}', N'{2}', N'{3}', N'{4}', N'{5}', N'{6}', N'{7}', N'{8}', 
                             N'{9}', N'{10}', N'{11}', N'{12}', N'{13}', N'{14}'); ",
                             SQL.getDAL().isMySQL ? string.Format("UUID_TO_BIN('{0}')", Guid.NewGuid().ToString()) : string.Format("'{0}'", Guid.NewGuid().ToString())                                        
                            , escapeSQL(dr["oid"].ToString()), escapeSQL(dr["oname"].ToString()), escapeSQL(dr["quantity"].ToString())
                            , iFunctionType == 0 ? escapeSQL(dr["product"].ToString()) : "", iFunctionType == 0 ? escapeSQL(dr["vendor"].ToString()) : "", iFunctionType == 0 ? escapeSQL(dr["version"].ToString()) : ""
                            , iFunctionType == 0 ? escapeSQL(dr["cpetitle"].ToString()) : "", iFunctionType == 0 ? escapeSQL(dr["cpe23"].ToString()) : ""
                            , iFunctionType == 1 ? escapeSQL(dr["kbid"].ToString()) : ""
                            , strNowDate, iFunctionType, iAssetType, iExportType, escapeSQL(strAuthor));

                        strInsertSQL.AppendLine(strSQL);
                    }

                    // All INSERTs go to the server as one batch; with zero rows in dt the batch
                    // text is empty.
                    result = conn.ExcuteSQLWithResult(strInsertSQL.ToString());
                }
            }
            catch (Exception ex)
            {
                result.Error = true;
            }

            return result;
        }

        /// <summary>
        /// 轉義SQL字串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSQL(string value)
        {
            // Null and empty input both come back as an empty string.
            if (string.IsNullOrEmpty(value))
                return value ?? "";

            // Doubling single quotes keeps the value inside the literal it is formatted into, e.g.
            // O'Neil becomes O''Neil.
            string strResult = value.Replace("'", "''");

            // MySQL also treats backslash as an escape character inside string literals, so it is
            // doubled there as well.
            return SQL.getDAL().isMySQL ? strResult.Replace("\\", "\\\\") : strResult;
        }

        /// <summary>
        /// 取得作業系統篩選條件
        /// </summary>
        /// <param name="iJoinType"></param>
        /// <returns></returns>
        private string getJoinType(int iJoinType)
        {
            // Returns the OS condition appended to the software queries: 0 gives "os LIKE 'windows
            // server%'", 1 gives the negated condition, and any other value gives an empty string,
            // meaning no filter.
            string strJoinType = string.Empty;

            switch (iJoinType)
            {
                case 0: // CPE 應用程式
                    strJoinType = "AND os LIKE 'windows server%' ";
                    break;
                case 1: // CPE 作業系統
                    strJoinType += "AND os NOT LIKE 'windows server%' ";
                    break;
            }

            return strJoinType;
        }

        /// <summary>
        /// 取得BelbeTra軟體清詞彙單
        /// </summary>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="iJoinType"></param>
        /// <param name="oid"></param>
        /// <param name="oname"></param>
        /// <returns></returns>
        public DataTable getBelbeTraSoftwareData(string mUserKey, security_group_organizationService sgo, int iJoinType, string oid, string oname)
        {
            // Builds the base list for getCPEData: install counts per product, vendor and version,
            // with the listed publishers excluded and empty cpe23 and cpetitle columns added.
            DataTable AssetList = new DataTable();

            string strJoinType = getJoinType(iJoinType);

            string strOrgList = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "belbetra",
                                    "organization_key", sgo);

            // The naming rate is fixed at 0 here, so every row of this list carries ENGNamingRate
            // 0.
            string strENGCheckSQL = "0";
            string strSQL = string.Format(@"
  SELECT 'N' AS selected, '{0}' AS oid, '{1}' AS oname, SUM(cnt) AS quantity,          
         CASE WHEN ISNULL(belbetra_product, '') = '' THEN 'N/A' ELSE belbetra_product END AS product, 
		 CASE WHEN ISNULL(belbetra_vendor, '') = '' THEN 'N/A' ELSE belbetra_vendor END AS vendor, 
		 CASE WHEN ISNULL(belbetra_version, '') = '' THEN 'N/A' ELSE belbetra_version END AS version,
         ENGNamingRate
    FROM (
              SELECT 1 AS cnt, 
                     s.software AS belbetra_product, s.publisher AS belbetra_vendor, s.version as belbetra_version,
                     {4} AS ENGNamingRate
                FROM belbetra 
          INNER JOIN software s on s.belbetra_serial = belbetra.serial
               WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' 
			         AND ISNULL(s.software, '') != ''
					 AND s.publisher NOT IN ('LIGHT STAR INFORMATION CO., LTD.', 'Talnevan Info., Inc.', 'Talnevan Information', 'Talnevan, Inc.', 'Talnevant, Inc.', 'BelbeTra, Inc.')
                     {2}
                     {3}
		 )tb
GROUP BY belbetra_product, belbetra_vendor, belbetra_version, cnt, ENGNamingRate; ", escapeSQL(oid), escapeSQL(oname), strJoinType, strOrgList, strENGCheckSQL);

            // Grouping also includes cnt and ENGNamingRate, which are constant per row, so each
            // group is exactly one product, vendor and version.
            AssetList = conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));

            AssetList.Columns.Add("cpe23");
            AssetList.Columns.Add("cpetitle");

            return AssetList;
        }

        /// <summary>
        /// 取得CPE資料
        /// </summary>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="iJoinType"></param>
        /// <param name="oid"></param>
        /// <param name="oname"></param>
        /// <param name="configinfo"></param>
        /// <returns></returns>
        public DataTable getCPEData(string mUserKey, security_group_organizationService sgo, int iJoinType, string oid, string oname, string configinfo)
        {
            // Current matching pipeline: base list, then the merge passes in a fixed order,
            // optional fuzzy matching, filtering, 'N/A' filling and sorting.
            DataTable AssetList = new DataTable();

            //取得BelbeTra軟體清詞彙單            
            AssetList = getBelbeTraSoftwareData(mUserKey, sgo, iJoinType, oid, oname);
            // With no software there is nothing to match, and the empty table is returned before
            // any merge query runs.
            if (AssetList.Rows.Count == 0)
                return AssetList;

            string strJoinType = getJoinType(iJoinType);

            //先找belbetra CPE 字典檔 (package 下篩選有一起清冊的)
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 0, "INNER JOIN cpe_common_software cd ON cd.publisher = s.publisher AND cd.software = s.software AND cd.version = s.version", "", AssetList);

            //特定表邏輯
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 0, "INNER JOIN cpe_dictionary cd ON cd.cpetitle = s.software + ' ' + s.version", "AND s.software IN ('Microsoft Edge', 'Microsoft Silverlight', 'Microsoft Visual Studio Code')", AssetList);
            // Four underscores in LIKE match exactly four characters, e.g. "Microsoft SQL Server
            // 2019"; the dictionary title must equal the software name and cpe_update must be '*'.
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 0, @"INNER JOIN cpe_dictionary cd ON cd.cpetitle = s.software AND cpe_update = '*'", @"AND s.software LIKE 'Microsoft SQL Server ____'", AssetList);
            // MySQL Server rows are matched by exact version against Oracle MySQL dictionary
            // entries instead of by title.
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 0, @"INNER JOIN cpe_dictionary cd ON s.version = cd.cpe_version", @"AND s.software LIKE 'MySQL Server %' AND cd.cpetitle LIKE 'Oracle MySQL %'", AssetList);
            // TeamViewer is matched the same way: equal version and a dictionary title starting
            // with TeamViewer.
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 0, @"INNER JOIN cpe_dictionary cd ON s.version = cd.cpe_version", @"AND s.software LIKE 'TeamViewer%' AND cd.cpetitle LIKE 'TeamViewer%'", AssetList);

            //找有一起的 BELBETRA CPE字典檔
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 1, @"INNER JOIN cpe_dictionary cd ON cd.cpe_vendor = cvm.cpe_vendor AND cd.cpetitle = CONCAT(s.software, ' ', s.version)", "", AssetList);
            // Matches the product with spaces turned into underscores plus an exact version, e.g.
            // "Foo Bar" 2.1 matches cpe_product foo-style "Foo_Bar" with cpe_version 2.1 within
            // the mapped vendor.
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 1, @"INNER JOIN cpe_dictionary cd ON cd.cpe_vendor = cvm.cpe_vendor AND cd.cpe_product = REPLACE(s.software, ' ', '_') AND cd.cpe_version = s.version", "", AssetList);


            // Strips "Windows " from the software and "Microsoft " from the title before
            // comparing, so "Windows Internet Explorer 11" and "Microsoft Internet Explorer 11"
            // both become "Internet Explorer 11".
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 1, @"INNER JOIN cpe_dictionary cd ON cd.cpe_vendor = cvm.cpe_vendor AND REPLACE(cd.cpetitle, 'Microsoft ', '') = REPLACE(s.software, 'Windows ', '') AND cd.cpe_product IN ('internet_explorer', 'ie')", @"AND s.software LIKE 'Windows Internet Explorer %'", AssetList);
            // IIS Express is matched against either of the two Microsoft IIS title forms; on SQL
            // Server the installed version must also start with the dictionary version, and on
            // MySQL that condition is left out because it concatenates with +.
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 1, @"INNER JOIN cpe_dictionary cd ON cd.cpe_vendor = cvm.cpe_vendor AND cvm.cpe_vendor = 'microsoft' AND cd.cpe_product = 'internet_information_services' AND cd.cpetitle IN ('Microsoft IIS ' + cd.cpe_version, 'Microsoft Internet Information Services (IIS) ' + cd.cpe_version) ", "AND s.software LIKE 'IIS % Express'" + (SQL.getDAL().isMySQL ? "" : " AND s.version like cd.cpe_version + '%' "), AssetList);
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 1, @"INNER JOIN cpe_dictionary cd ON cd.cpetitle = cvm.cpe_vendor + ' ' + s.software + ' ' + SUBSTRING(s.version, 1, LEN(s.version)- CHARINDEX('.', REVERSE(s.version)))", @"AND s.software IN ('iTunes', 'iCloud')", AssetList);
            // Skype titles are "Skype " plus the exact version, restricted to entries whose
            // cpe_update is '*'.
            AssetList = mergeBelbeTraAndCPEData(strJoinType, 1, @"INNER JOIN cpe_dictionary cd ON cd.cpe_vendor = cvm.cpe_vendor AND cd.cpetitle = 'Skype ' + s.version and cd.cpe_update = '*'", "AND s.software LIKE 'Skype%'", AssetList);

            // The fuzzy pass runs only after all exact passes, so it fills only rows they left
            // without a title.
            if (configinfo.StartsWith("Y"))  //下拉直接為Y
            {
                double dSimilarityScore = configinfo.Split(',')[1] != null ? double.Parse(configinfo.Split(',')[1]) / 100 : 1;

                AssetList = mergeCPECandidation(strJoinType, 0, @"INNER JOIN cpe_dictionary c1 on c1.cpe_product = REPLACE(s.software, ' ', '_')", AssetList, dSimilarityScore);
            }

            // Because getBelbeTraSoftwareData sets every ENGNamingRate to 0, any minimum above 0
            // keeps only rows with a CPE title, while 0 or less keeps all rows.
            int iValue = configinfo.Split(',')[2] != null ? int.Parse(configinfo.Split(',')[2]) : 0;
            DataRow[] selectedRows = AssetList.Select("ENGNamingRate >= " + iValue + " OR cpetitle <> ''");
            AssetList = selectedRows.Length > 0 ? selectedRows.CopyToDataTable() : AssetList.Clone();

            //通過清冊合併後, cpetitle & cpe23為空值得補上'N/A'
            foreach (DataRow AssetListRow in AssetList.Rows)
            {
                if (string.IsNullOrEmpty(AssetListRow["cpetitle"].ToString()))
                {
                    AssetListRow["cpetitle"] = "N/A";
                    AssetListRow["cpe23"] = "N/A";
                }
            }

            AssetList.DefaultView.Sort = "cpetitle DESC";
            AssetList = AssetList.DefaultView.ToTable();

            return AssetList;
        }

        /// <summary>
        /// 取得CPE和軟體清詞彙交併集
        /// </summary>
        /// <returns></returns>
        private DataTable getCPECombinData(string strJoinType, int iJoinVendor, string strJOIN, string strWHERE)
        {
            // Runs one merge pass's query and returns candidate pairs of software (product,
            // vendor, version) with dictionary entries (cpe23, cpetitle), ordered by cpetitle
            // descending.
            DataTable AssetList = new DataTable();

            // The mapping join is added only when iJoinVendor is 1; with 0, strJOIN and strWHERE
            // must not refer to cvm. The LEFT JOIN keeps software with no vendor mapping, but a
            // JOIN clause that tests cvm columns still needs a mapping to match.
            string strVendorMapping = iJoinVendor == 0 ? "" : "LEFT JOIN cpe_vendor_mapping cvm on cvm.belbetra_vendor = s.publisher";

            // strJOIN must define the alias cd used in the select list, and strWHERE is appended
            // after the organization-free OS filter as an extra AND condition or an empty string.
            string strSQL = string.Format(@"  
  SELECT product, vendor, version,
         cpe23, cpetitle
    FROM (
              SELECT 1 AS cnt, 
                     s.software AS product, s.publisher AS vendor, s.version as version, 
                     cd.cpe23, cd.cpetitle
                FROM belbetra 
          INNER JOIN software s on s.belbetra_serial = belbetra.serial
		  {0}
           {1}
               WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' 
                     -- AND ISNULL(s.software, '') != ''
                     -- AND s.publisher NOT IN ('LIGHT STAR INFORMATION CO., LTD.', 'Talnevan Info., Inc.', 'Talnevan Information', 'Talnevan, Inc.', 'Talnevant, Inc.', 'BelbeTra, Inc.')
                     {2}
                     {3}
		 ) tb
GROUP BY product, vendor, version, cpe23, cpetitle
ORDER BY cpetitle DESC; ", strVendorMapping, strJOIN, strJoinType, strWHERE);

            AssetList = conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));

            return AssetList;
        }

        /// <summary>
        /// 重newCPEData Table
        /// </summary>
        /// <returns></returns>
        private DataTable mergeBelbeTraAndCPEData(string strJoinType, int iJoinVendor, string strJOIN, string strWHERE, DataTable dtSource)
        {
            DataTable dtResult = new DataTable();

            // Each pass fills only rows whose cpetitle is still null or empty, so a row keeps the
            // first match it gets and later passes cannot overwrite it.
            DataTable dtBelbeTraAndCPE = getCPECombinData(strJoinType, iJoinVendor, strJOIN, strWHERE);

            foreach (DataRow dr in dtBelbeTraAndCPE.Rows)
            {
                // Products containing '*' are never matched.
                if (!dr["product"].ToString().Contains("*"))
                {
                    // Rows are matched by exact string equality on product, vendor and version;
                    // when several dictionary entries fit one software, the first in the query's
                    // cpetitle DESC order fills it, and the later ones find the title already set.
                    var BindRows = from i in dtSource.AsEnumerable()
                                   where i.Field<string>("product") == dr["product"].ToString() &&
                                         i.Field<string>("vendor") == dr["vendor"].ToString() &&
                                         i.Field<string>("version") == dr["version"].ToString() &&
                                         (i.Field<string>("cpetitle") == "" || i.Field<string>("cpetitle") == null)
                                   select i;

                    if (BindRows.Count() > 0)
                    {
                        foreach (DataRow row in BindRows)
                        {
                            row.SetField("cpe23", dr["cpe23"].ToString());
                            row.SetField("cpetitle", dr["cpetitle"].ToString());
                        }
                    }
                }
            }

            // dtSource is changed in place; the returned copy is what the caller keeps using for
            // the next pass.
            return dtSource.Copy();
        }

        /// <summary>
        /// 重AssetList Table
        /// </summary>
        /// <returns></returns>
        private DataTable mergeTable(string strJoinType, int iJoinVendor, string strJOIN, string strWHERE, DataTable dtSource)
        {
            DataTable dtResult = new DataTable();

            string strENGCheckSQL = "0";
            // Unlike getCPECombinData, the vendor mapping here is an INNER JOIN, so with
            // iJoinVendor 1 only software whose publisher has a mapping can match.
            string strVendorMapping = iJoinVendor == 0 ? "" : "INNER JOIN cpe_vendor_mapping cvm on cvm.belbetra_vendor = s.publisher";

            // strJOIN must define the alias c1; ENGNamingRate is selected as the constant 0 and is
            // not copied into dtSource.
            string strSQL = string.Format(@"  
  SELECT product, vendor, version,
		 cpe23, cpetitle, 
         ENGNamingRate
    FROM (
              SELECT 1 AS cnt, 
                     s.software AS product, s.publisher AS vendor, s.version as version, 
					 c1.cpe23, c1.cpetitle,
		             {3} AS ENGNamingRate
                FROM belbetra 
          INNER JOIN software s on s.belbetra_serial = belbetra.serial
		  {0}
           {1}
               WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' 
                     AND ISNULL(s.software, '') != ''
                     {2}
                     {4}
					 -- AND s.publisher NOT IN ('LIGHT STAR INFORMATION CO., LTD.', 'Talnevan Info., Inc.', 'Talnevan Information', 'Talnevan, Inc.', 'Talnevant, Inc.', 'BelbeTra, Inc.')
		 ) tb
GROUP BY product, vendor, version, cpe23, cpetitle, ENGNamingRate
ORDER BY cpetitle DESC; ", strVendorMapping, strJOIN, strJoinType, strENGCheckSQL, strWHERE);

            DataTable dtBelbeTraAndCPE = conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));

            // Same fill rule as mergeBelbeTraAndCPEData: only still-empty rows are written, and
            // the first candidate in cpetitle DESC order wins.
            foreach (DataRow dr in dtBelbeTraAndCPE.Rows)
            {
                if (!dr["product"].ToString().Contains("*"))
                {
                    var BindRows = from i in dtSource.AsEnumerable()
                                   where i.Field<string>("product") == dr["product"].ToString() &&
                                         i.Field<string>("vendor") == dr["vendor"].ToString() &&
                                         i.Field<string>("version") == dr["version"].ToString() &&
                                         (i.Field<string>("cpetitle") == "" || i.Field<string>("cpetitle") == null)
                                   select i;

                    if (BindRows.Count() > 0)
                    {
                        foreach (DataRow row in BindRows)
                        {
                            row.SetField("cpe23", dr["cpe23"].ToString());
                            row.SetField("cpetitle", dr["cpetitle"].ToString());
                        }
                    }
                }
            }

            return dtSource.Copy();
        }

        /// <summary>
        /// 合併CPE候選軟體
        /// </summary>
        /// <returns></returns>
        private DataTable mergeCPECandidation(string strJoinType, int iJoinVendor, string strJOIN, DataTable dtSource, double dSimilarityScore)
        {
            // Loads the whole dictionary once per call and scans it for each unmatched row;
            // strJoinType, iJoinVendor and strJOIN are not used by the search.
            string strSQL = @"select serial, cpetitle, cpe23, cpe_vendor, cpe_product, cpe_version from cpe_dictionary";

            dtCPEDictionary = conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));

            foreach (DataRow dr in dtSource.Rows)
            {
                // Only rows without a title are tried, and products containing '*' are skipped, as
                // in the exact passes.
                if (string.IsNullOrEmpty(dr["cpetitle"].ToString()) && !dr["product"].ToString().Contains("*"))
                {
                    DataTable dtResult = dtCPEDictionary.Clone();
                    dtResult.Columns.Add("SimilarityScore");
                    // The product name is split on single spaces, and every run of consecutive
                    // words is tried as a search term (see getSearchTerms).
                    List<string> lstSearchTerms = getSearchTerms(dr["product"].ToString().Split(' ').ToList());

                    foreach (string strTerm in lstSearchTerms)
                    {
                        // Each term is a substring LIKE filter on cpe_product with quotes doubled;
                        // the version passed as an extra argument does not appear in the format
                        // string, so it does not narrow the filter.
                        DataRow[] filteredRows = dtCPEDictionary.Select(string.Format("cpe_product LIKE '%{0}%'", strTerm.Replace("'", "''"), !string.IsNullOrEmpty(dr["version"].ToString()) ? " " + dr["version"].ToString() : ""));

                        if (filteredRows.Length > 0)
                        {
                            foreach (DataRow filteredRow in filteredRows)
                            {
                                DataRow newRow = dtResult.NewRow();
                                newRow["serial"] = filteredRow["serial"].ToString();
                                newRow["cpetitle"] = filteredRow["cpetitle"].ToString();
                                newRow["cpe23"] = filteredRow["cpe23"].ToString();
                                newRow["cpe_vendor"] = filteredRow["cpe_vendor"].ToString();
                                newRow["cpe_product"] = filteredRow["cpe_product"].ToString();
                                newRow["cpe_version"] = filteredRow["cpe_version"].ToString();
                                // Scores the whole product name, lower-cased with spaces as
                                // underscores, against the entry's cpe_product, e.g. "google
                                // chrome" vs "chrome" needs 7 deletions out of 13 characters,
                                // giving 6/13 ≈ 0.46.
                                newRow["SimilarityScore"] = getSimilarity(dr["product"].ToString().ToLower().Replace(' ', '_'), filteredRow["cpe_product"].ToString());

                                // Only candidates at or above the threshold are kept; one
                                // dictionary entry found by several terms can be added more than
                                // once.
                                if (double.Parse(newRow["SimilarityScore"].ToString()) >= dSimilarityScore)
                                    dtResult.Rows.Add(newRow);
                            }
                        }
                    }

                    // After the sort the best-scoring candidate is first, and only its title and
                    // cpe23 are written to the row.
                    dtResult.DefaultView.Sort = "SimilarityScore DESC";
                    dtResult = dtResult.DefaultView.ToTable();

                    // When no candidate reaches the threshold, the row stays empty and later
                    // becomes 'N/A'.
                    if (dtResult.Rows.Count > 0)
                    {
                        dr["cpetitle"] = dtResult.Rows[0]["cpetitle"].ToString();
                        dr["cpe23"] = dtResult.Rows[0]["cpe23"].ToString();
                    }
                }
            }

            // Returns the same dtSource instance that was changed in place, not a copy.
            return dtSource;
        }

        /// <summary>
        /// Reads the full cpe_common_software table.
        /// </summary>
        private DataTable getCPECommonSoftwareData()
        {
            string strSQL = @"SELECT serial, publisher, software, version, cpetitle, cpe23 FROM cpe_common_software;";

            return conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));
        }

        /// <summary>
        /// Reads the full vendor mapping from inventory publisher names to CPE vendor names.
        /// </summary>
        private DataTable getCPEVendorMapping()
        {
            string strSQL = @"SELECT serial, belbetra_vendor, cpe_vendor FROM cpe_vendor_mapping";

            return conn.ExecuteDataTable(conn.GetSqlStringCommond(strSQL));
        }

        /// <summary>
        /// Produces every run of consecutive words, longest first for each start word, e.g.
        /// ["Microsoft","Visual","Studio"] gives microsoft_visual_studio, microsoft_visual,
        /// microsoft, visual_studio, visual and studio.
        /// </summary>
        private List<string> getSearchTerms(List<string> lstData)
        {
            List<string> lbResult = new List<string>();
            // ConvertAll returns a new list, so the RemoveAt calls below do not touch the caller's
            // list.
            lstData = lstData.ConvertAll(k => k.ToLower());

            while (lstData.Count() > 0)
            {
                lbResult.AddRange(combineSearchTerms(lstData));

                // Dropping the first word makes the next round produce the runs that start one
                // word later; the loop ends once the list is empty.
                lstData.RemoveAt(0);
            }

            return lbResult;
        }

        /// <summary>
        /// Returns the word list joined with underscores, followed by the same for each shorter
        /// prefix down to the single first word.
        /// </summary>
        private List<string> combineSearchTerms(List<string> lstData)
        {
            List<string> lbResult = new List<string>();

            // A single word is returned as the list itself; the caller copies its elements with
            // AddRange.
            if (lstData.Count() == 1)
                return lstData;

            lbResult.Add(string.Join("_", lstData));

            // Shortening a copy keeps lstData intact for the caller, which removes its own first
            // element after this returns.
            List<string> hashData = lstData.AsEnumerable().ToList();
            hashData.RemoveAt(lstData.Count() - 1);
            lbResult.AddRange(combineSearchTerms(hashData));

            return lbResult;
        }

        /// <summary>
        /// Returns 1 minus the Levenshtein edit distance divided by the longer length, so identical
        /// strings give 1 and "abc" vs "abd" gives (3 - 1) / 3 ≈ 0.667; when either string is
        /// empty, the length of the other is returned instead.
        /// </summary>
        public static double getSimilarity(string s1, string s2)
        {
            //Levenshtein distance = Minimum Edit Distance = Levensthein algorithm
            //wiki: https://zh.wikipedia.org/wiki/Levenshtein_distance

            int num = s1.Length;
            int num2 = s2.Length;
            int[,] array = new int[num + 1, num2 + 1];

            if (num == 0)
                return num2;

            if (num2 == 0)
                return num;

            int i;

            for (i = 0; i <= num; i++)
            {
                array[i, 0] = i;
            }

            int j;

            for (j = 0; j <= num2; j++)
            {
                array[0, j] = j;
            }

            for (i = 1; i <= num; i++)
            {
                for (j = 1; j <= num2; j++)
                {
                    int replace_cost = (s2[j - 1] == s1[i - 1]) ? 0 : 1; //在第j個字符的cost，如果一樣則0，不一樣則為1

                    int cost_deletion = array[i - 1, j] + 1; //刪除
                    int cost_insertion = array[i, j - 1] + 1; //插入
                    int cost_replace = array[i - 1, j - 1] + replace_cost; //替換
                    array[i, j] = Math.Min(Math.Min(cost_deletion, cost_insertion), cost_replace);
                }
            }

            int maxlength = Math.Max(num, num2);

            // The table's bottom-right cell holds the full edit distance between s1 and s2.
            return (maxlength - array[num, num2]) / (double)maxlength;
        }

        /// <summary>
        /// 取得KB資料
        /// </summary>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="iJoinType"></param>
        /// <param name="oid"></param>
        /// <param name="oname"></param>
        /// <returns></returns>
        public DataTable getKBIDData(string mUserKey, security_group_organizationService sgo, int iJoinType, string oid, string oname)
        {
            // Counts installs per Microsoft KB number from the hotfix table, with the same OS
            // filter and organization condition as the software queries.
            DataTable AssetList = new DataTable();

            string strJoinType = getJoinType(iJoinType);

            string strOrgList = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "belbetra",
                                    "organization_key", sgo);

            // Both forms require "KB" followed by seven digits; SQL Server uses LIKE bracket
            // classes, and MySQL uses REGEXP with POSIX digit classes.
            string strLikeKBSQL = SQL.getDAL().isMySQL ? "REGEXP 'KB[:digit:][:digit:][:digit:][:digit:][:digit:][:digit:][:digit:]'" : "LIKE '%KB[0-9][0-9][0-9][0-9][0-9][0-9][0-9]%'";

            // The kbid expression removes everything up to and including the '(' of "(KB", removes
            // ')', and keeps 9 characters, e.g. "Update for Windows (KB1234567)" gives
            // "KB1234567"; the LEN check keeps only ids of exactly 9 characters.
            string strSQL = string.Format(@"
  SELECT 'N' AS selected, '{0}' AS oid, '{1}' AS oname, SUM(cnt) AS quantity, 
         SUBSTRING(REPLACE(REPLACE(hotfix, LEFT(hotfix, CHARINDEX('(KB',hotfix)), ''), ')', ''), 1, 9) AS kbid
    FROM (
              SELECT 1 AS cnt, h.hotfix
                FROM belbetra 
          INNER JOIN hotfix h on h.belbetra_serial = belbetra.serial
               WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' 
			         AND ISNULL(h.hotfix, '') != ''
					 AND (product LIKE '%microsoft%' OR product LIKE '%windows%' OR product LIKE '%sql server%' OR product LIKE '%office system%')
					 AND hotfix {4}
                     AND LEN(SUBSTRING(REPLACE(REPLACE(hotfix, LEFT(hotfix, CHARINDEX('(KB',hotfix)), ''), ')', ''), 1, 9)) = 9
                     {2}
                     {3}
		 )tb
GROUP BY cnt, SUBSTRING(REPLACE(REPLACE(hotfix, LEFT(hotfix, CHARINDEX('(KB',hotfix)), ''), ')', ''), 1, 9); ", escapeSQL(oid), escapeSQL(oname), strJoinType, strOrgList, strLikeKBSQL);

            DbCommand cmd = conn.GetSqlStringCommond(strSQL);
            // Turns any "``", "`:" and ":`" in the built command back into "][", "[:" and ":]",
            // the bracket forms used by the POSIX classes in the MySQL pattern.
            cmd.CommandText = cmd.CommandText.Replace("``", "][").Replace("`:", "[:").Replace(":`", ":]");

            AssetList = conn.ExecuteDataTable(cmd);

            return AssetList;
        }
    }
}
