/*
 * Builds and runs SQL for asset lifecycle records and the product status list, and writes user and
 * organization keys onto discovered computers. The two GetlifeCyleMainNew overloads follow one
 * path: they turn the localized asset status pairs into CASE branches, add the login user's
 * organization filter from SecurityBase, pass the text through ConverToMySQL, read the rows into
 * LifecycleMain objects, time the read and replace the NETWORKDEVICE type name with its localized
 * label. The status methods read, count, insert, update and delete product_status rows; the checks
 * in CheckStatusExist and isStatusBindAssets are separate calls, not made by the write methods.
 * Key and search values spliced into SQL text go through EscapeSqlValue or the same quote
 * doubling. mappingService builds one UPDATE whose join layout depends on the database provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BelbeTra.Entity.Lifecycle;
using BelbeTra.DAL;
using System.Data.SqlClient;
using BelbeTraSystem.Data;
using BelbeTraSystem.System;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTra.Common;
using Convert = System.Convert;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Uses conn from the base class in UpdateAssetsSyncRelatedComputer and SaveLifeCycle; the
    /// other methods get their data access from SQL.getDAL().
    /// </summary>
    public class LifecycleMainService : BaseService
    {
        /// <summary>
        /// Each read of instance creates a new LifecycleMainService, so calls made through it share
        /// no instance state.
        /// </summary>
        public static LifecycleMainService instance { get { return new LifecycleMainService(); } }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' or N'...' literal: O'Neil
        /// becomes O''Neil. Null stays null, which string.Format writes as an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// When mode is 0, columnName must equal val; for any other mode it must contain val. For
        /// example, columnName asset_id with val A'1 gives " asset_id = 'A''1'" for mode 0 and "
        /// asset_id like '%A''1%'" otherwise. columnName goes into the SQL as given, so it must be
        /// a column of the Table1 subquery.
        /// </summary>
        public List<LifecycleMain> GetlifeCyleMainNew(string columnName, string val, int mode, string mLoginUserKey, Languages mLng, security_group_organizationService sgo)
        {
            AssetStatus mAssetStatus = new AssetStatus(mLng);

            StringBuilder sbStatusParam = new StringBuilder();
            // Each AssetStatusItems entry is a key and label pair, so {"k1","Label"} becomes "
            // WHEN 'k1' THEN N'Label' ". A status_key with no entry falls through to
            // product_status.descript in the ELSE.
            foreach (string[] item in mAssetStatus.AssetStatusItems)
            {
                sbStatusParam.AppendFormat(" WHEN '{0}' THEN N'{1}' ", item[0], item[1]);
            }

            // {0} holds the status branches, {1} the column test, {2} the organization filter, and
            // {3} and {4} the provider-specific top-one texts that go before and after the
            // attachComputer subquery. Wrapping everything in Table1 lets the outer WHERE filter
            // on the derived org_key: the custodian user's organization, or custodian_orgkey when
            // no custodian user is set.
            StringBuilder sbSQL = new StringBuilder();
            string mSQL = string.Empty;
            // This text goes directly after the column test in the outer WHERE, so it is read as a
            // continuation of that test.
            string mBindOrgCondition = SecurityBase.getBindOrganizationSQLCondition1(mLoginUserKey, false, "null", "org_key", sgo);

            //assets.equipment_id是選擇自ProductType表Type的THE_VALUE,導致查出的product_status與實際上的不一致;這裡使用equipment_type_key和product_type_key做關聯才是正確的.
            sbSQL.AppendFormat(@"
select * from (
SELECT assets.*, belbetra.computername, product_type.product_type_name, users.disaplay_name, 
 case when isnull(assets.custodian_userkey,'')='' then
  (select fullname from vorg where org_key= assets.custodian_orgkey) 
else
  (select fullname from vorg where org_key= users.org_key) end
as org_name,
 case when ISNULL(assets.custodian_userkey,'')='' then
 assets.custodian_orgkey
else
 users.org_key end
as org_key,
CASE assets.status_key {0} ELSE product_status.descript END AS asset_status, ISNULL(quantity,0) as quantity1
,(select h3pv_name from helpdesk_3rd_party_provider where h3pv_key=assets.dealers) as dealers_name
,(select h3pv_name from helpdesk_3rd_party_provider where h3pv_key=assets.maintenance_companies_key) as maintenance_companies
,(select h3pv_name from helpdesk_3rd_party_provider where h3pv_key=assets.leasing_companies_key) as leasing_companies
,(select{3} computername from belbetra a inner join computer_relation b on a.serial=b.belbetra_serial where b.asset_key=assets.asset_key{4}) as attachComputer
FROM assets LEFT OUTER JOIN users ON assets.custodian_userkey = users.users_key LEFT OUTER JOIN
product_type ON assets.equipment_type_key = product_type.product_type_key LEFT OUTER JOIN 
product_status ON assets.status_key = product_status.status_key LEFT OUTER JOIN
belbetra ON assets.belbetra_serial = belbetra.serial) Table1 where {1} {2}
",
                  sbStatusParam.ToString(), mode == 0 ? string.Format(" {0} = '{1}'", columnName, EscapeSqlValue(val)) : string.Format(" {0} like '%{1}%'", columnName, EscapeSqlValue(val)), mBindOrgCondition, ConnectionManager.MSSQLTOP1, ConnectionManager.MYSQLTOP1);
            List<LifecycleMain> lstLifecycleMain = new List<LifecycleMain>();

            DataAccessLayer dal = SQL.getDAL();
            // The query is written in SQL Server syntax (ISNULL, N'' literals). The text returned
            // by ConverToMySQL, not sbSQL, is what getItems runs.
            mSQL = dal.ConverToMySQL(sbSQL.ToString(), true);

            // Only the database read is timed, and the elapsed seconds go to
            // WriteSpendTimeWithMethod.
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            lstLifecycleMain = dal.getItems<LifecycleMain>(mSQL);
            watch.Stop();

            ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalSeconds);

            string LIFECYCLEMANAGER_NETWORKDEVICE_LNG = mLng.getUserString("LIFECYCLEMANAGER_NETWORKDEVICE", "NETWORKDEVICE");
            // Rows are renamed in place. string.Equals is ordinal and case sensitive here, so a
            // name such as networkdevice is left as it is.
            lstLifecycleMain.ForEach(p => { if ("NETWORKDEVICE".Equals(p.product_type_name)) p.product_type_name = LIFECYCLEMANAGER_NETWORKDEVICE_LNG; });

            return lstLifecycleMain;
        }

        /// <summary>
        /// On success it returns a Result with Error false and the rows in obj. On failure Error is
        /// true, Value holds the exception message, and obj still holds the empty list. A null
        /// asset_key returns every asset allowed by the user's organizations; otherwise it returns
        /// only the row with that key, for example "AND asset_key = N'k''1'" for k'1.
        /// </summary>
        public Result GetlifeCyleMainNew(string asset_key, string mLoginUserKey, Languages mLng, security_group_organizationService sgo)
        {
            Result mResult = new Result();
            mResult.Error = false;
            mResult.Value = string.Empty;

            AssetStatus mAssetStatus = new AssetStatus(mLng);

            StringBuilder sbStatusParam = new StringBuilder();
            foreach (string[] item in mAssetStatus.AssetStatusItems)
            {
                sbStatusParam.AppendFormat(" WHEN '{0}' THEN N'{1}' ", item[0], item[1]);
            }

            // {0} holds the status branches, {1} the organization filter, {2} the text after FROM
            // assets (empty here) and {5} the asset key test. WHERE (1=1) lets {1} and {5} each
            // start with AND. Unlike the list overload, org_name uses only vorg rows not flagged
            // deleted and is '' when neither a custodian user nor an organization is set. Deleted
            // product types are not joined, and rows whose user is flagged deleted are dropped.
            // Assets with no custodian user stay, because their null isdelete counts as 0.
            StringBuilder sbSQL = new StringBuilder();
            string mBindOrgCondition = SecurityBase.getBindOrganizationSQLCondition1(mLoginUserKey, false, "null", "org_key", sgo);
            string mTop1 = string.Empty;
            #region 當前連接
            // getTop1 supplies the top-one text. It is placed at {3} only for MSSQL_Provider and
            // at {4} only for MYSQL_Provider, so at most one of the two positions receives it.
            string type = SQL.create(ConnectionManager.ProviderNameString).getTop1();
            mTop1 = type;
            #endregion

            //assets.equipment_id是選擇自ProductType表Type的THE_VALUE,導致查出的product_status與實際上的不一致;這裡使用equipment_type_key和product_type_key做關聯才是正確的.
            sbSQL.AppendFormat(@"
SELECT * 
  FROM (         SELECT assets.*, belbetra.computername, belbetra.userid, belbetra.system_dmi_version, product_type.product_type_name, 
                        users.disaplay_name, belbetra.cpu_processor,belbetra.system_enclosure_version,belbetra.system_enclosure_serial, 
                        belbetra.hdd, belbetra.memory_physical_total, belbetra.hosttype,
                        CASE WHEN ISNULL(assets.custodian_userkey, '') = '' AND ISNULL(assets.custodian_orgkey, '') != '' 
                                  THEN ( SELECT fullname FROM vorg WHERE org_key = assets.custodian_orgkey AND ISNULL(vorg.isdelete, 0) = 0 ) 
                             WHEN ISNULL(assets.custodian_userkey, '') != ''
                                  THEN ( SELECT fullname FROM vorg WHERE org_key = users.org_key AND ISNULL(vorg.isdelete, 0) = 0 ) 
                             ELSE '' END AS org_name,
                        CASE WHEN ISNULL(assets.custodian_userkey, '') = '' THEN assets.custodian_orgkey
                             ELSE users.org_key END AS org_key,
                        CASE assets.status_key {0} ELSE product_status.descript END as asset_status, 
                        ISNULL(quantity,0) as quantity1,
                        ( SELECT h3pv_name FROM helpdesk_3rd_party_provider WHERE h3pv_key = assets.dealers ) AS dealers_name,
                        ( SELECT h3pv_tel FROM helpdesk_3rd_party_provider WHERE h3pv_key = assets.dealers ) AS dealers_tel,
                        ( SELECT h3pv_name FROM helpdesk_3rd_party_provider WHERE h3pv_key = assets.maintenance_companies_key ) AS maintenance_companies,
                        ( SELECT h3pv_tel FROM helpdesk_3rd_party_provider WHERE h3pv_key = assets.maintenance_companies_key ) AS maintenance_tel,
                        ( SELECT h3pv_name FROM helpdesk_3rd_party_provider WHERE h3pv_key = assets.leasing_companies_key ) AS leasing_companies,
                        ( SELECT h3pv_tel FROM helpdesk_3rd_party_provider WHERE h3pv_key = assets.leasing_companies_key ) AS leasing_tel,
                        (     SELECT {3} computername 
                                FROM belbetra a WITH (NOLOCK) 
                          INNER JOIN computer_relation b ON a.serial = b.belbetra_serial
                               WHERE b.asset_key = assets.asset_key {4} ) AS attachComputer
                   FROM assets {2} 
        LEFT OUTER JOIN users ON assets.custodian_userkey = users.users_key 
        LEFT OUTER JOIN product_type ON assets.equipment_type_key = product_type.product_type_key AND ISNULL(product_type.isdelete, 0) = 0 
        LEFT OUTER JOIN product_status ON assets.status_key = product_status.status_key
        LEFT OUTER JOIN belbetra WITH (NOLOCK) ON assets.belbetra_serial = belbetra.serial 
                  WHERE ISNULL(users.isdelete, 0) = 0 ) Table1 
 WHERE (1=1) {1} {5}"
                        , sbStatusParam.ToString()
                        , mBindOrgCondition
                        , (asset_key != null ? string.Empty : string.Empty)
                        , ("MSSQL_Provider".Equals(ConnectionManager.ProviderNameString) ? mTop1 : string.Empty)
                        , ("MYSQL_Provider".Equals(ConnectionManager.ProviderNameString) ? mTop1 : string.Empty)
                        , asset_key != null ? string.Format("AND asset_key = N'{0}'", EscapeSqlValue(asset_key)) : string.Empty
                        );
            List<LifecycleMain> lstLifecycleMain = new List<LifecycleMain>();

            // obj is set before the try so callers get a list even when a catch block runs.
            mResult.obj = lstLifecycleMain;
            try
            {
                // Sets the shared entity context's command timeout before the read.
                BelbeTraEntitiesBILLContext.BelbeTraEntities.CommandTimeout = 30;

                string mSQL = sbSQL.ToString();
                DataAccessLayer dal = SQL.getDAL();
                mSQL = dal.ConverToMySQL(mSQL, true);

                System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                watch.Start();
                lstLifecycleMain = dal.getItems<LifecycleMain>(mSQL);
                watch.Stop();

                ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalSeconds);

                string LIFECYCLEMANAGER_NETWORKDEVICE_LNG = mLng.getUserString("LIFECYCLEMANAGER_NETWORKDEVICE", "NETWORKDEVICE");
                lstLifecycleMain.ForEach(p => { if ("NETWORKDEVICE".Equals(p.product_type_name)) p.product_type_name = LIFECYCLEMANAGER_NETWORKDEVICE_LNG; });

                // Reassigned because obj still refers to the empty list set before the try.
                mResult.obj = lstLifecycleMain;
            }
            catch (SqlException es) { mResult.Error = true; mResult.Value = es.Message; mResult.iValue = es.ErrorCode; }
            catch (Exception e) { mResult.Error = true; mResult.Value = e.Message; ReflectionHelper.WriteTraceMessageWithMethod(e.Message); }
            return mResult;
        }

        /// <summary>
        /// Copies ip, mac, asset id and custodian from the linked belbetra row (matched on
        /// belbetra_serial) onto the asset. The computer name is read first only to prefix an error
        /// message, for example [PC01]message.
        /// </summary>
        public Result UpdateAssetsSyncRelatedComputer(string asset_key)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;

            string mSQL = string.Empty, mTableName = string.Empty;
            string mComputerName = string.Empty;

            string mLeftJoinSQL = string.Empty;

            try
            {
                mSQL = string.Format(@"
SELECT computername 
  FROM belbetra 
 WHERE serial IN ( SELECT belbetra_serial 
                     FROM assets 
                    WHERE asset_key = '{0}')", EscapeSqlValue(asset_key));

                DataTable tb = conn.GetDataTable(mSQL);
                // With no linked computer the name stays empty, and an error reads []message.
                mComputerName = (tb.Rows.Count > 0) ? tb.Rows[0]["computername"].ToString() : string.Empty;
                

                // SQL Server takes the joins after SET as an UPDATE ... FROM clause, while MySQL
                // takes them right after UPDATE assets. Each provider therefore fills a different
                // placeholder: mTableName goes to {0} and mLeftJoinSQL to {1}.
                switch (SQL.getDAL().ProviderName)
                {
                    case "System.Data.SqlClient":
                        // The users join is a LEFT join, so a computer without a userkey still
                        // updates and gives its organization_key as the custodian organization. An
                        // asset with no matching belbetra row is not changed, because of the INNER
                        // join.
                        mLeftJoinSQL = @"
    FROM assets
    INNER JOIN belbetra s ON assets.belbetra_serial = s.serial
    LEFT JOIN users ON s.userkey = users.users_key";
                            mTableName = "";
                            break;
                    case "MySql.Data.MySqlClient":
                        mLeftJoinSQL = "";
                            mTableName = @"
    INNER JOIN belbetra s ON assets.belbetra_serial = s.serial
    LEFT JOIN users ON s.userkey = users.users_key";
                            break;
                }

                // custodian_userkey takes s.userkey even when that value is empty or NULL, so the
                // asset's custodian user then becomes empty too.
                mSQL = string.Format(@"UPDATE assets
                {0}
                SET assets.ip_address = s.ip,
                    assets.mac = s.mac,
	                assets.custodian_orgkey = CASE WHEN ISNULL(s.userkey,'')='' THEN s.organization_key ELSE users.org_key END,
	                assets.custodian_userkey = s.userkey,
	                assets.asset_id = s.asset
                {1}
                WHERE assets.asset_key = '{2}';", mTableName, mLeftJoinSQL, EscapeSqlValue(asset_key));

                // The Result from ExcuteSQLWithResult is returned for both outcomes; only the
                // error path changes Value.
                result = conn.ExcuteSQLWithResult(mSQL);
                if (result.Error == true)
                {
                    result.Value = "[" + mComputerName + "]" + result.Value;
                }
            }
            catch (SqlException es) { result.Error = true; result.Value = es.Message; result.iValue = es.ErrorCode; }
            catch (Exception e) { result.Error = true; result.Value = e.Message; ReflectionHelper.WriteTraceMessageWithMethod(e.Message); }
            return result;
        }

        /// <summary>
        /// Runs the caller's SQL text as it is, as one ParametersSql entry with only sql set, so
        /// any values in it must already be quoted by the caller.
        /// </summary>
        public BelbeTraLibrary.Commons.Result SaveLifeCycle(string sql)
        {
            List<ConnectionManager.ParametersSql> li = new List<ConnectionManager.ParametersSql>();
            ConnectionManager.ParametersSql pol1 = new ConnectionManager.ParametersSql();
            pol1.sql = sql;
            li.Add(pol1);

            return conn.ExecuteParameterSQL(li);
        }

        /// <summary>刪除product_status資料表</summary>
        /// <returns>回傳執行的結果</returns>
        public BelbeTraSystem.Struct.Result DeleteStatus(string keys)
        {
            DataAccessLayer dal = SQL.getDAL();
            string sql = @"DELETE FROM product_status
        WHERE status_key IN (@keys); ";

            // The statement is wrapped in one ParameterPrepareSql whose ParametersWithAll holds a
            // single parameter list, so it runs once.
            return dal.ExecuteNoneQuery(new List<DataAccessLayer.ParameterPrepareSql> { new DataAccessLayer.ParameterPrepareSql { sql = sql, ParametersWithAll = new List<List<System.Data.Common.DbParameter>> { new List<System.Data.Common.DbParameter> { dal.CreateParameter("@keys", keys) } } } }, true, true);
        }

        /// <summary>刪除前先檢查關聯
        /// </summary>
        /// <returns>使用中的設備</returns>
        public List<string> isStatusBindAssets(string keys)
        {
            // An empty list means no asset matched the given keys.
            List<string> usedKeys = new List<string>();

            DataAccessLayer dal = SQL.getDAL();
            string sql = @"SELECT DISTINCT asset_id
    FROM assets
   WHERE status_key IN (@keys); ";
            DataTable dt = dal.getTable(sql, dal.CreateParameter("@keys", keys));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["asset_id"].ToString() != null)
                    usedKeys.Add(dt.Rows[i]["asset_id"].ToString());
            }
            return usedKeys;
        }

        /// <summary>取得產品狀態
        /// </summary>
        /// <returns>取得此表的所有資料datatable</returns>
        public DataTable GetProductStatus()
        {
            // The constant 'N' AS sample gives every row a sample column. Rows are sorted by
            // description.
            string sql = @"SELECT status_key, descript, 'N' AS sample
    FROM product_status
ORDER BY descript;";
            return SQL.getDAL().getTable(sql);
        }

        /// <summary>驗證狀態名稱是否以存在
        /// </summary>
        /// <returns>true:可寫入,false:已存在</returns>
        public bool CheckStatusExist(string status_descript, string status_key)
        {
            // When status_key is given, as on an update, that row is left out of the count so a
            // status can keep its own description. For example, saving key k1 with its current
            // text Ready counts 0 and returns true.
            string Condition = string.IsNullOrEmpty(status_key) ? string.Empty : string.Format(" AND status_key <> '{0}'", EscapeSqlValue(status_key));

            // Only the description is trimmed, so " Ready " is compared as Ready. Trim means
            // status_descript must not be null.
            string sql = string.Format(@"SELECT count(*) 
    FROM product_status
   WHERE descript = N'{0}' {1};", EscapeSqlValue(status_descript.Trim()), Condition);
            DataTable dt = SQL.getDAL().getTable(sql);
            int count = 0;
            try
            {
                // If the count cannot be read, the error is logged and count stays 0, so the
                // method returns true.
                count = Convert.ToInt32(dt.Rows[0][0].ToString());
            }
            catch (Exception e)
            {
                BelbeTraSystem.Log.Text.ITCWriteLog(string.Format("Error[] btnModify_Click Fail. Msg:{0}", e.Message));
            }
            if (count != 0)
                return false;
            return true;
        }

        /// <summary>新增狀態名稱。
        /// </summary>
        /// <returns>回傳執行的結果。</returns>
        public BelbeTraSystem.Struct.Result InsertStatus(string status_descript)
        {
            DataAccessLayer dal = SQL.getDAL();
            // The key is a new Guid string, so this method accepts a description that already
            // exists. CheckStatusExist with an empty status_key is the check for that case.
            string sql = string.Format(@"INSERT INTO product_status (status_key, descript)
       VALUES (N'{0}', N'{1}'); ", Guid.NewGuid().ToString(), EscapeSqlValue(status_descript));

            return dal.ExecuteNoneQuery(sql, true, true);
        }

        /// <summary>修改狀態名稱。
        /// </summary>
        /// <returns>回傳執行的結果。</returns>
        public BelbeTraSystem.Struct.Result UpdateStatus(string status_descript, string status_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            // A status_key that matches no row changes nothing.
            string sql = string.Format(@"UPDATE product_status
     SET descript = N'{0}'
   WHERE status_key = '{1}';", EscapeSqlValue(status_descript), EscapeSqlValue(status_key));
            return dal.ExecuteNoneQuery(sql, true, true);
        }
    }

    public static class mappingService
    {
        /// <summary>
        /// Sets organization_key and userkey on belbetra rows from a matched users row in one
        /// UPDATE and returns what ExecuteNonQuery returns. For the CustomID value checked below,
        /// computers match by IP through the employee id last mapped to that IP. Otherwise they
        /// match by lower-cased domain login id and domain name.
        /// </summary>
        public static int DeviceMappingUser(Boolean isUMfirst, Boolean isUMignore, Boolean win2kMode)
        {
            ConnectionManager conn = new ConnectionManager();

            string tables = string.Empty;
            string mJoinTable = string.Empty;
            string joinCondition = string.Empty;
            // On SQL Server the user source goes in a FROM clause after SET (tables). On MySQL it
            // is a comma join after UPDATE belbetra (mJoinTable). Each case fills only its own
            // variable, and the other stays empty.
            switch (ConnectionManager.ProviderName)
            {
                case BelbeTraLibrary.Enums.DBProvider.MSSQL:
                    if (BelbeTraLibrary.Commons.Utility.CustomID == BelbeTraLibrary.Enums.CustomID.TormeRex)
                    {
                        // The inner query keeps, for each ip, the mapping rows whose
                        // lastupddatetime is the latest for that ip. The users row is found
                        // through the employee id in those rows.
                        tables = @"
 FROM (
 SELECT ip, org_key, users_key
 FROM users
 INNER JOIN IPEmpIDMapping ON LOWER(IPEmpIDMapping.employee_id)=LOWER(users.employee_id) AND IPEmpIDMapping.lastupddatetime in (SELECT MAX(IPEmpID.lastupddatetime) FROM IPEmpIDMapping IPEmpID where IPEmpID.ip=IPEmpIDMapping.ip GROUP BY IPEmpID.ip)
 WHERE users.isdelete IS NULL OR users.isdelete=0
) AS tempTable";
                        joinCondition = @" AND belbetra.ip=tempTable.ip";
                    }
                    else
                    {
                        tables = @" FROM users AS tempTable";

                        joinCondition = @" AND (tempTable.isdelete IS NULL OR tempTable.isdelete=0)";

                        joinCondition += @" AND LOWER(tempTable.domain_login_id) = LOWER(belbetra.userid)";
                        // win2kMode lets domain_name start with the computer's nt_domain: for
                        // nt_domain CORP, both corp and corpnet match. Without it, only corp
                        // matches.
                        if (win2kMode)
                            joinCondition += @" AND LOWER(tempTable.domain_name) LIKE LOWER(belbetra.nt_domain) + '%'";
                        else
                            joinCondition += @" AND LOWER(tempTable.domain_name) = LOWER(belbetra.nt_domain)";
                    }
                    break;
                case BelbeTraLibrary.Enums.DBProvider.MySQL:
                    if (BelbeTraLibrary.Commons.Utility.CustomID == BelbeTraLibrary.Enums.CustomID.TormeRex)
                    {
                        mJoinTable = @"
, (
 SELECT ip, org_key, users_key
 FROM users
 INNER JOIN IPEmpIDMapping ON LOWER(IPEmpIDMapping.employee_id)=LOWER(users.employee_id) AND IPEmpIDMapping.lastupddatetime in (SELECT MAX(IPEmpID.lastupddatetime) FROM IPEmpIDMapping IPEmpID where IPEmpID.ip=IPEmpIDMapping.ip GROUP BY IPEmpID.ip)
 WHERE users.isdelete IS NULL OR users.isdelete=0
) AS tempTable";
                        joinCondition = @" AND belbetra.ip=tempTable.ip";
                    }
                    else
                    {
                        mJoinTable = ", users AS tempTable";

                        joinCondition = @" AND (tempTable.isdelete IS NULL OR tempTable.isdelete=0)";

                        joinCondition += @" AND LOWER(tempTable.domain_login_id) = LOWER(belbetra.userid)";
                        if (win2kMode)
                            joinCondition += @" AND LOWER(tempTable.domain_name) LIKE CONCAT(LOWER(belbetra.nt_domain), '%')";
                        else
                            joinCondition += @" AND LOWER(tempTable.domain_name) = LOWER(belbetra.nt_domain)";
                    }
                    break;
            }

            // With isUMfirst, only computers whose userkey is empty or NULL are mapped, so
            // existing assignments are kept.
            string joinCondition_First = isUMfirst ? @" AND (belbetra.userkey = '' OR belbetra.userkey IS NULL)" : string.Empty;

            string strIgnore = string.Empty;
            if (isUMignore)
            {
                try
                {
                    // The relative file name resolves against the process's current directory. A
                    // missing file, or an exception while reading it, adds no exclusions, and
                    // mapping runs over all computers.
                    string filename = "IgnoreList.txt";
                    if (System.IO.File.Exists(filename))
                    {
                        Array.ForEach(System.IO.File.ReadLines(filename, System.Text.Encoding.UTF8).ToArray<String>(), (string mLine) =>
                        {
                            if (!string.IsNullOrEmpty(mLine))
                            {
                                // Each non-empty line excludes one computer name: the line PC'01
                                // gives " AND belbetra.computername <> 'PC''01'".
                                strIgnore += string.Format(" AND belbetra.computername <> '{0}'", mLine.Replace("'", "''"));
                            }
                        });
                                    
                    }
                    
                }
                catch (Exception) { }
            }

            // {0} holds the MySQL comma join, {1} the SQL Server FROM, {2} the match test, {3} the
            // isUMfirst test and {4} the ignore list. WHERE 1=1 lets each of these begin with AND.
            string mSqlUpdate = string.Format(@"
UPDATE belbetra{0}
 SET
 belbetra.organization_key = tempTable.org_key,
 belbetra.userkey = tempTable.users_key
{1}
 WHERE 1=1
{2}{3}{4}", mJoinTable, tables, joinCondition, joinCondition_First, strIgnore);
            // A new ConnectionManager is created for each call, and its ExecuteNonQuery result is
            // passed back without a check.
            return conn.ExecuteNonQuery(mSqlUpdate);
        }
    }
}
