/*
 * Manages rows of app_store_lists (listing, distinct categories, insert, update, duplicate-name
 * check and delete) and updates login credentials in intel_vpro_config. Each method gets a
 * data-access object from SQL.getDAL() and switches SQL syntax on its isMySQL flag. String values
 * pass through Functions.ReplaceInputedString and are written into N'...' literals, except in the
 * credential update, which uses parameters. After an app entry is updated or deleted successfully,
 * InsertPolicyApplyChange queues a policy_apply_change row for each on-shelf item whose group
 * contains the changed apps. A failure there is only logged and does not change the returned
 * Result.
 */
using log4net;
using BelbeTra.Entity;
using BelbeTra.DAL;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTraSystem.Utility;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Instances come only from create(), because the constructor is private.
    /// </summary>
    public class intel_vpro_configService : BaseService
    {
        public const int AMT_PORT = 16992;

        public const string WIRED_ACTIVEIP = "wired_activeip";
        public const string LOGIN_ID = "login_id";
        public const string LOGIN_PASSWORD = "login_password";
        public static intel_vpro_configService create()
        {
            return new intel_vpro_configService();
        }
        private intel_vpro_configService()
        {
        }
        /// <summary>
        /// 從DB取得資料
        /// </summary>
        public List<app_store_lists> GetAllList()
        {
            List<app_store_lists> result = new List<app_store_lists>();
            DataAccessLayer dal = SQL.getDAL();
            string queryString = string.Empty;
            // The serial select expression comes from GuidToStr with the isMySQL flag and is
            // aliased serial, which the mapping below reads with Field<string>.
            string binaryGuidSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            queryString = string.Format(
@"select  {0},category,app,app_version,app_size,company,is_company_customize,description,is_description_customize
,source_fullpath,account,pwd,domain,permission_type,md5
from app_store_lists
order by app; ", binaryGuidSerial);
            // The query text passes through ConnectionManager.TransSQL before it runs.
            queryString = ConnectionManager.TransSQL(queryString);
            var tmpDT = dal.getTable(queryString);
            // NULL columns become defaults: empty strings for text, 0 for app_size and
            // permission_type, and "N" for the two customize flags.
            return tmpDT.AsEnumerable().Select(
                i => new app_store_lists
                {
                    serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                    category = i.IsNull("category") ? string.Empty : i.Field<string>("category"),
                    app = i.IsNull("app") ? string.Empty : i.Field<string>("app"),
                    app_version = i.IsNull("app_version") ? string.Empty : i.Field<string>("app_version"),
                    app_size = i.IsNull("app_size") ? 0 : i.Field<int>("app_size"),
                    description = i.IsNull("description") ? string.Empty : i.Field<string>("description"),
                    is_description_customize = i.IsNull("is_description_customize") ? "N" : i.Field<string>("is_description_customize"),
                    company = i.IsNull("company") ? string.Empty : i.Field<string>("company"),
                    is_company_customize = i.IsNull("is_company_customize") ? "N" : i.Field<string>("is_company_customize"),
                    source_fullpath = i.IsNull("source_fullpath") ? string.Empty : i.Field<string>("source_fullpath"),
                    account = i.IsNull("account") ? string.Empty : i.Field<string>("account"),
                    pwd = i.IsNull("pwd") ? string.Empty : i.Field<string>("pwd"),
                    domain = i.IsNull("domain") ? string.Empty : i.Field<string>("domain"),
                    permission_type = i.IsNull("permission_type") ? 0 : i.Field<int>("permission_type"),
                    md5 = i.IsNull("md5") ? string.Empty : i.Field<string>("md5"),
                }
            ).ToList();
        }
        /// <summary>
        /// 取得行動裝置應用程式類別清單
        /// </summary>
        /// <returns></returns>
        public List<app_store_lists> GetAllCategoryList()
        {
            List<app_store_lists> result = new List<app_store_lists>();
            DataAccessLayer dal = SQL.getDAL();
            string queryString = string.Empty;
            queryString = string.Format(
@"select distinct category from app_store_lists order by category; ");
            queryString = ConnectionManager.TransSQL(queryString);
            var tmpDT = dal.getTable(queryString);
            // Each returned object carries only category; all other fields keep their defaults.
            return tmpDT.AsEnumerable().Select(
                i => new app_store_lists
                {
                    category = i.IsNull("category") ? string.Empty : i.Field<string>("category"),
                }
            ).ToList();
        }
        /// <summary> 新增 行動裝置應用程式管理 </summary>
        /// <param name="nwl">Entity</param>
        /// <returns></returns>
        public Result Insert(app_store_lists nwl)
        {
            DataAccessLayer dal = SQL.getDAL();
            // The database generates the serial, with UUID_TO_BIN(uuid()) on MySQL and newid()
            // otherwise, so any serial set on nwl is ignored.
            string newGuidSERIAL = dal.isMySQL ? "UUID_TO_BIN(uuid())" : "newid()";
            // Placeholder {0} is the unquoted serial expression. Text fields go through
            // ReplaceInputedString into N'' literals, while app_size and permission_type are
            // written as bare numbers.
            string queryString = string.Format(
@"insert into app_store_lists(serial,category,app,app_version,app_size,company,description
,source_fullpath,account,pwd,domain,permission_type,md5,is_company_customize,is_description_customize) values({0},N'{1}',N'{2}'
,N'{3}',{4},N'{5}',N'{6}',N'{7}',N'{8}',N'{9}',N'{10}',{11},N'{12}',N'{13}',N'{14}');"
            , newGuidSERIAL, Functions.ReplaceInputedString(nwl.category), Functions.ReplaceInputedString(nwl.app)
, Functions.ReplaceInputedString(nwl.app_version), nwl.app_size, Functions.ReplaceInputedString(nwl.company)
, Functions.ReplaceInputedString(nwl.description), Functions.ReplaceInputedString(nwl.source_fullpath)
, Functions.ReplaceInputedString(nwl.account), Functions.ReplaceInputedString(nwl.pwd), Functions.ReplaceInputedString(nwl.domain), nwl.permission_type, Functions.ReplaceInputedString(nwl.md5), Functions.ReplaceInputedString(nwl.is_company_customize), Functions.ReplaceInputedString(nwl.is_description_customize));
            return dal.ExecuteNoneQuery(queryString, false, false);
        }
        /// <summary> 更新 intel_vpro_config 資料表內容 </summary>
        /// <param name="id">intel vPro 連線帳號</param>
        /// <param name="pwd">intel vPro 連線密碼</param>
        /// <param name="LstBelbetra_serial">要設定的智慧裝置</param>
        /// <returns></returns>
        public Result Update(string id, string pwd, List<string> LstBelbetra_serial)
        {
            DataAccessLayer dal = SQL.getDAL();
            // The serial list is joined with "','" inside one pair of quotes, so ["a","b"] becomes
            // IN ('a','b'). The id and password go through the @login_id and @login_password
            // parameters instead of the SQL text.
            string queryString = string.Format(
@"update intel_vpro_config set login_id=@login_id,login_password=@login_password
where belbetra_serial IN ('{0}') ;"
, string.Join("','", LstBelbetra_serial.Select(s => Functions.ReplaceInputedString(s))));
            List<DataAccessLayer.ParameterPrepareSql> sqlList = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = queryString;
            // A single inner parameter list means the statement runs once with that parameter set.
            pps.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>()
            {
                new List<System.Data.Common.DbParameter>()
                {
                    dal.CreateParameter("@login_id", id),
                    dal.CreateParameter("@login_password", pwd),
                }
            };
            sqlList.Add(pps);
            return dal.ExecuteNoneQuery(sqlList, false, false);
        }
        /// <summary> 更新 行動裝置應用程式管理</summary>
        /// <param name="nwl"></param>
        /// <returns></returns>
        public Result Update_device(app_store_lists nwl)
        {
            DataAccessLayer dal = SQL.getDAL();
            // On MySQL the text serial is wrapped in UUID_TO_BIN so it compares with the binary
            // column; otherwise it is used as an N'' literal.
            string serial = string.Format(dal.isMySQL ? "UUID_TO_BIN(N'{0}')" : "N'{0}'", Functions.ReplaceInputedString(nwl.serial));
            string queryString = string.Format(
@"update app_store_lists set category=N'{1}',app=N'{2}',app_version=N'{3}',app_size={4}
,company=N'{5}',description=N'{6}',source_fullpath=N'{7}',account=N'{8}',pwd=N'{9}',domain=N'{10}',permission_type={11},md5=N'{12}'
,is_company_customize=N'{13}',is_description_customize=N'{14}'
where serial={0};"
 , serial, Functions.ReplaceInputedString(nwl.category), Functions.ReplaceInputedString(nwl.app)
, Functions.ReplaceInputedString(nwl.app_version), nwl.app_size, Functions.ReplaceInputedString(nwl.company)
, Functions.ReplaceInputedString(nwl.description), Functions.ReplaceInputedString(nwl.source_fullpath)
, Functions.ReplaceInputedString(nwl.account), Functions.ReplaceInputedString(nwl.pwd), Functions.ReplaceInputedString(nwl.domain), nwl.permission_type, Functions.ReplaceInputedString(nwl.md5), Functions.ReplaceInputedString(nwl.is_company_customize), Functions.ReplaceInputedString(nwl.is_description_customize));
            // The policy change is queued only after the update succeeds, and its failure is only
            // logged; the caller receives the update's Result.
            Result re = dal.ExecuteNoneQuery(queryString, false, false);
            if (!re.Error)
            {
                List<string> appKeyList = new List<string> { nwl.serial };
                var re1 = InsertPolicyApplyChange(appKeyList);
                if (re1.Error)
                {
                    log.ErrorFormat("[Update_device]InsertPolicyApplyChange fail. msg:{0}", re1.Value);
                }
            }
            return re;
        }
        // <summary> 行動裝置應用程式名稱重複判斷 </summary>
        /// <param name="app">名稱</param>
        /// <param name="s_key">編輯時，取得 SERIAL </param>
        /// <returns>違法 or 合法 false = 名稱為新 , 允許變更 </returns>
        public bool Is_device_Exist(string app, string s_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            // The serial of the entry being edited is excluded, so an entry never clashes with its
            // own name.
            string group_key = string.Format(dal.isMySQL ? "UUID_TO_BIN(N'{0}')" : "N'{0}'", Functions.ReplaceInputedString(s_key));
            string queryString = string.Format(
@"SELECT SERIAL FROM app_store_lists WHERE serial<>{0} AND app=N'{1}'  ;"
, group_key, Functions.ReplaceInputedString(app));
            // Returns true when another entry already uses the name, meaning the name is taken.
            if (dal.getTable(queryString).Rows.Count > 0)
                return true;
            return false;
        }
        /// <summary> 刪除 行動裝置應用程式管理</summary>
        /// <param name="LstAppKey"></param>
        /// <returns></returns>
        public Result Delete_device(List<string> LstAppKey)
        {
            DataAccessLayer dal = SQL.getDAL();
            // On MySQL the stored binary serial is converted with BIN_TO_UUID so it compares with
            // the text keys; the same key list drives both the delete and the policy change below.
            string serial = dal.isMySQL ? "BIN_TO_UUID(serial)" : "serial";
            string queryString = string.Empty;
            queryString = string.Format(
@"delete from app_store_lists where {1} in ('{0}');"
, string.Join("','", LstAppKey.Select(k => Functions.ReplaceInputedString(k))), serial);
            Result re = dal.ExecuteNoneQuery(queryString, true, true);
            if (!re.Error)
            {
                // Runs with the same keys only after the delete succeeds; a failure is logged and
                // the delete's Result is still returned.
                var re1 = InsertPolicyApplyChange(LstAppKey);
                if (re1.Error)
                {
                    log.ErrorFormat("[Delete_device]InsertPolicyApplyChange fail. msg:{0}", re1.Value);
                }
            }
            return re;
        }
        public Result InsertPolicyApplyChange(List<string> LstAppKey)
        {
            DataAccessLayer dal = SQL.getDAL();
            // The id function appears once in the SELECT list, so it is evaluated per inserted row
            // and each row gets its own serial.
            string newGuidSERIAL = dal.isMySQL ? "uuid()" : "newid()";
            string binarymakeGuid4 = DataAccessLayer.GuidToStr(dal.isMySQL, "asgd.app_store_lists_key", "");
            // Follows the app keys through app_store_group_detail to groups, then through
            // app_store_on_shelf_group to on-shelf entries. It inserts one row with item_type 0
            // for each distinct item_key from app_store_on_shelf_apply; when no key is linked,
            // nothing is inserted.
            string queryString = string.Format(
@"
INSERT INTO policy_apply_change(serial,item_type,item_key) 
SELECT {1},0,t1.item_key FROM
(
    SELECT DISTINCT asosa.item_key 
    FROM app_store_on_shelf_apply asosa
    INNER JOIN app_store_on_shelf_group asosg ON asosa.app_store_on_shelf_key=asosg.app_store_on_shelf_key
    INNER JOIN app_store_group_detail asgd ON asgd.app_store_group_key=asosg.app_store_group_key
    WHERE {2} IN ('{0}')
)t1
",
 string.Join("','", LstAppKey.Select(k => Functions.ReplaceInputedString(k))), newGuidSERIAL, binarymakeGuid4);
            // Unlike the other writes, this calls the ExecuteNoneQuery overload without the two
            // flags.
            return dal.ExecuteNoneQuery(queryString);
        }
    }
}
