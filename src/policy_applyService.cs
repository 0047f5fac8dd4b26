/*
 * Builds and runs the SQL that assigns security policies to users, departments and computers, and
 * records each assignment in the history and change tables. Policy_Apply_Save is the main entry
 * point: it sorts the incoming map by item type and passes each group to a builder, and each
 * builder appends ParameterPrepareSql entries to one shared list that is then run in a single
 * ExecuteNoneQuery call. CustomizePolicyApply, reApplyPolicy and
 * reApplyPolicDefaultNonDefaultByComputer build one SQL string each and run it themselves. The lng
 * property must be set before any path that reads language strings, and userKey is passed on to
 * policyService and written as the writer key.
 */
using BelbeTra.Entity.PolicyEntities.PolicyApply;
using BelbeTraLibrary;
using BelbeTraSystem.Enum;
using BelbeTraSystem.System;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Diagnostics;
using BelbeTraSystem.Data;
using System.Data.Common;

namespace BelbeTra.BLL
{
    /// <summary>
    /// 指定客戶端使用控制套用清單 Service
    /// </summary>
    public class policy_applyService : BaseService
    {
        /// <summary>
        /// Backing field for lng. CustomizePolicyApply and get_PolicyApplyHistory_sql dereference
        /// it without a null check. reApplyPolicDefaultNonDefaultByComputer returns an error result
        /// when it is null.
        /// </summary>
        private BelbeTraLibrary.Languages _lng;

        /// <summary>
        /// Written as writer_key in the file_encrypt_pwd insert and copied to policyService.userKey
        /// before that service builds SQL. Inside Policy_Apply_Save a local list with the same name
        /// hides this property.
        /// </summary>
        public string userKey
        {
            get;
            set;
        }
        #region const Sql
        /// <summary>
        /// The angle-bracket placeholders give each parameter a name, type and size. dal.getNewCMD
        /// and dal.getParameterInfoFromSQLCmd both read this text, so every row in ParametersRows
        /// must list its values in the same column order: apply key, policy key, deny type, item
        /// key, offline flag.
        /// </summary>
        private const string policy_apply_insertSql = @"INSERT INTO policy_apply
           (policy_apply_key
           ,policy_key
           ,deny_setting_type
           ,item_key
           ,is_offline_policy)
     VALUES
           (<policy_apply_key, nvarchar(50),>
           ,<policy_key, nvarchar(50),>
           ,<deny_setting_type, int,>
           ,<item_key, nvarchar(50),>
           ,<is_offline_policy, char(1),>)";
        #endregion
        #region  其他物件變數
        /// <summary>
        /// Created on first use by whichever builder needs it, then kept for the life of this
        /// instance.
        /// </summary>
        private policy_apply_changeService pac;

        #endregion

        /// <summary>
        /// 建構
        /// </summary>
        /// <returns>policy_applyService</returns>


        public static policy_applyService create()
        { return new policy_applyService(); }

        /// <summary>
        /// 防止使用者自己 Nnw
        /// </summary>
        private policy_applyService()
        { }
        //語系訊息
        public BelbeTraLibrary.Languages lng
        {
            // Reading strings through this property before it is set fails at the first getString
            // call.
            get { return _lng; }
            set { _lng = value; }
        }

        #region  客製化政策單一指派 [dtPolicyApply刪除]

        /// <summary>
        ///  客製化政策單一指派 (function 用把原為防呆檢查的刪除)
        /// </summary>
        /// <param name="policy_key"></param>
        /// <param name="item_key"></param>
        /// <param name="apply_by"></param>
        /// <param name="is_offline_policy"></param>
        /// <returns></returns>
        public BelbeTraSystem.Struct.Result CustomizePolicyApply(string policy_key, string item_key, int apply_by,string is_offline_policy)
        {

            // All statements are joined into one batch, so the delete, insert, history and change
            // rows are sent together in a single execute call.
            StringBuilder sbSql = new StringBuilder();
            // The ProcessBrackets change further down applies only to this dal instance.
            DataAccessLayer dal = SQL.getDAL();            
            //清除政策套用
            sbSql.AppendFormat(@"delete from policy_apply where policy_key in 
(select serial from policy where isnull(is_customize_policy,'N')='Y' 
and isnull(is_offline_policy,'N')='{1}') and item_key='{0}';", item_key, is_offline_policy);
            // Any earlier customize-policy row for this item and offline flag was removed by the
            // statement above, so after the batch the item holds only this one customize
            // assignment.
            sbSql.AppendFormat(@"insert into policy_apply(policy_apply_key,policy_key,deny_setting_type,item_key,is_offline_policy)
 values('{0}','{1}',{2},'{3}','{4}');",
                        Guid.NewGuid().ToString(), policy_key, apply_by, item_key, is_offline_policy);
            //更新指派類別
            if (apply_by == 0)
            {
                // An apply_by of 0 marks a computer, so only that case sets ever_policy_apply on
                // the matching belbetra row.
                sbSql.AppendFormat(GetUpdate_ever_policy_apply(new System.Collections.Generic.List<string>() { item_key }));

            }
            string fullname = _lng.getString("SECURITYPOLICYAPPLY_MSG_CUSTOMIZEPOLICY");
            string rule = _lng.getString("SECURITYPOLICYAPPLY_MSG_APPLYRULE");
            // The log entry is a bracketed timestamp in invariant yyyy/MM/dd HH:mm:ss form, then
            // the rule label, a colon, the customize-policy label and a CRLF, so new entries read
            // as separate lines when placed before older text.
            string log_ = string.Format(@"[{0}] {2}:{1} " + "\r\n", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), fullname, rule);
            string policy_apply_history = string.Empty;
            // The history SQL is chosen by provider name. For any provider not listed here the
            // string stays empty, and appending it adds nothing to the batch.
            switch (BelbeTra.DAL.ConnectionManager.ProviderNameString)
            {
                case "System.Data.SqlClient":
                    // On SQL Server an existing history row gets the new entry placed before its
                    // memo; otherwise a new row is inserted with NEWID() as its key.
                    policy_apply_history = string.Format(@"
IF (EXISTS (SELECT * FROM policy_apply_history AS t1
  WHERE t1.item_key = '{2}'))
begin
update policy_apply_history set policy_apply_memo 
= N'{0}'+substring(policy_apply_memo,1, DATALENGTH(policy_apply_memo)) where item_key ='{2}' ;
end
else
begin
insert into policy_apply_history (policy_apply_history_key,item_key,
deny_setting_type,policy_apply_memo ) values( NEWID(),'{2}',{1},N'{0}');
end
", log_, apply_by, item_key);
                    break;
                case "MySql.Data.MySqlClient":
                    // On MySQL the same prepend is done through ON DUPLICATE KEY UPDATE with
                    // CONCAT. This relies on a unique key that covers item_key, and the offline
                    // flag is always written as 'N' here.
                    policy_apply_history = string.Format(@"INSERT INTO policy_apply_history (`policy_apply_history_key`,`item_key`
, `deny_setting_type`, `policy_apply_memo`,`is_offline_policy`) 
VALUES(uuid(), '{0}', {1},N'{2}', 'N') ON DUPLICATE KEY UPDATE 
policy_apply_memo=CONCAT(N'{2}',policy_apply_memo);", item_key, apply_by, log_);
                    break;

            }
            // Queues one change row for each item under this policy that has no row in
            // policy_apply_change yet, so an item is not queued twice.
            sbSql.AppendFormat(policy_apply_history);
            //新增資料至pac
            sbSql.AppendFormat(@"
INSERT INTO policy_apply_change(serial,item_type,item_key)
SELECT NEWID(), deny_setting_type,item_key
FROM policy_apply
WHERE policy_key='{0}' AND item_key IN
(
SELECT item_key
  FROM policy_apply
  WHERE policy_key='{0}'
  AND item_key NOT IN
    (select distinct item_key from policy_apply_change)
 )", policy_key);
            // Set before execution because the batch holds literal SQL text rather than bracket
            // placeholders.
            dal.ProcessBrackets = false;
            return dal.ExecuteNoneQuery(sbSql.ToString(), true, true);

        }
        #endregion


        /// <summary>
        /// 指定客戶端使用控制套用清單 儲存
        /// </summary>
        /// <param name="policy_data">指定客戶端使用控制套用清單(dictionary)</param>
        /// <param name="ErrMsg">錯誤訊息</param>
        /// <param name="is_offline_policy">是否為離線政策</param>
        /// <param name="dtTree">Table前5碼編碼表</param>
        /// <returns>批次執行結果</returns>
        public BelbeTraSystem.Struct.Result Policy_Apply_Save(System.Collections.Generic.Dictionary<string, PolicyApplyInfo> policy_data,
            out string ErrMsg, string is_offline_policy, System.Collections.Generic.List<PolicyApply> dtTree)
        {
            // ErrMsg is only cleared here. The returned result carries the outcome.
            ErrMsg = string.Empty;
            // Overwritten for each entry in the loop, so it ends up true only when the last entry
            // enumerated has an empty policy_key.
            bool isClearToDefaultPolicy = false;
            // Default result returned when no statements are queued, for example when policy_data
            // is empty: Error false and an empty Value.
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            result.Value = string.Empty;
            // Shared batch list. Every builder below appends to it in call order, and that order
            // is the order of execution.
            var lstPPS = new System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql>();
            #region 區分類別
            System.Collections.Generic.List<string> userKey = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> departmentKey = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> computerKey = new System.Collections.Generic.List<string>();
            // Collects department and computer keys only, and is passed to the user/department
            // builder.
            System.Collections.Generic.List<string> item_keys = new System.Collections.Generic.List<string>();
            System.Collections.Generic.Dictionary<string, PolicyApplyInfo> policy_data_User = new System.Collections.Generic.Dictionary<string, PolicyApplyInfo>();
            System.Collections.Generic.Dictionary<string, PolicyApplyInfo> policy_data_Department = new System.Collections.Generic.Dictionary<string, PolicyApplyInfo>();
            System.Collections.Generic.Dictionary<string, PolicyApplyInfo> policy_data_Computer = new System.Collections.Generic.Dictionary<string, PolicyApplyInfo>();
            foreach (string key in policy_data.Keys)
            {
                // Routing example: an entry with item_type "2" goes to the user lists, "1" to the
                // department lists and item_keys, and "0" to the computer lists and item_keys. Any
                // other value is skipped, but it still updates isClearToDefaultPolicy.
                switch (policy_data[key].item_type)
                {
                    case "2":
                        userKey.Add(key);
                        policy_data_User.Add(key, policy_data[key]);
                        break;
                    case "1":
                        departmentKey.Add(key);
                        policy_data_Department.Add(key, policy_data[key]);
                        item_keys.Add(key);
                        break;
                    case "0":
                        computerKey.Add(key);
                        policy_data_Computer.Add(key, policy_data[key]);
                        item_keys.Add(key);
                        break;
                }
                isClearToDefaultPolicy = (policy_data[key].policy_key == string.Empty) ? true : false;
            }
            #endregion
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            // Users and departments share one builder and differ only by DenySettingType.
            // Computers use their own builder because each computer group also needs encrypt-queue
            // SQL and an ever_policy_apply update.
            if (userKey.Count > 0)
            {
                //加入使用者政策套用Sql
                get_Add_User_Policy_apply_sql(policy_data_User, userKey, is_offline_policy, DenySettingType.User, dtTree,
                    item_keys, isClearToDefaultPolicy, lstPPS);
            }
            stopWatch.Stop();
            stopWatch.Restart();
            if (departmentKey.Count > 0)
            {
                //加入部門政策套用Sql
                get_Add_User_Policy_apply_sql(policy_data_Department, departmentKey, is_offline_policy, DenySettingType.Department, dtTree,
                    item_keys, isClearToDefaultPolicy, lstPPS);
            }
            stopWatch.Stop();
            stopWatch.Restart();
            if (computerKey.Count > 0)
            {
                //加入電腦政策套用Sql
                get_Add_Computer_Policy_apply_sql(policy_data_Computer, computerKey, is_offline_policy, dtTree, isClearToDefaultPolicy, lstPPS);
            }
            stopWatch.Stop();

            // The whole batch runs through one ExecuteNoneQuery call, so nothing is executed
            // before every group has been built.
            if (lstPPS.Count > 0)
            {
                DataAccessLayer dal = SQL.getDAL();
                stopWatch.Restart();
                result = dal.ExecuteNoneQuery(lstPPS, true, true);
                stopWatch.Stop();
            }

            return result;
        }

        /// <summary>
        /// 加入使用者、部門 政策套用Sql
        /// </summary>
        /// <param name="policy_data"></param>
        /// <param name="item_key"></param>
        /// <param name="is_offline_policy"></param>
        /// <param name="deny_setting_type"></param>
        /// <param name="dtTree"></param>
        /// <param name="item_key_userAndComputer">需要更新ever_policy_apply的部門電腦key</param>
        /// <param name="isClearToDefaultPolicy"></param>
        /// <param name="lstPPS"></param>
        /// <returns></returns>
        public void get_Add_User_Policy_apply_sql(System.Collections.Generic.Dictionary<string, PolicyApplyInfo> policy_data,
            System.Collections.Generic.List<string> item_key, string is_offline_policy,
            DenySettingType deny_setting_type, System.Collections.Generic.List<PolicyApply> dtTree,
            System.Collections.Generic.List<string> item_key_userAndComputer,
            bool isClearToDefaultPolicy, System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS)
        {
            // Runs only when the save clears to the default policy. The associated-policy clear
            // SQL is queued ahead of the delete and insert statements built below.
            if (isClearToDefaultPolicy)
            {
                //因政策基底為空時，清除使用者延伸政策
                System.Text.StringBuilder clearSQL = new System.Text.StringBuilder();
                // Joining with "','" turns ["A","B"] into A','B, which the target SQL wraps in
                // quotes to give the list 'A','B'.
                clearSQL = policyService.create().get_policy_associate_clear_sql(clearSQL, string.Empty, string.Join("','", item_key), is_offline_policy);
                var clearParameter = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                clearParameter = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                clearParameter.sql = BelbeTra.DAL.ConnectionManager.TransSQL(clearSQL.ToString());
                lstPPS.Add(clearParameter);
            }

            // Removes existing applies and item-bound policies for these items before the new rows
            // are inserted later in the same batch.
            ClearItemPolicyApply(item_key, is_offline_policy, lstPPS);

            // Deny type stored in policy_apply: "2" for users, "1" for everything else that
            // reaches this builder.
            string policyApplytype = deny_setting_type == DenySettingType.User ? "2" : "1";
            //step4 紀錄本次執行的政策套用
            var policy_pwd_list = getPolicyPwdList();
            // Its Date and Time parts are written to create_date and create_time of the password
            // rows.
            var now = BelbeTraSystem.System.DateTime.getCustDateTimeString(BelbeTraSystem.System.DateTime.NowToString());
            DataAccessLayer dal = SQL.getDAL();
            // Loads every policy name so the history entry can show a name rather than a key.
            // Dictionary.Add throws if a serial repeats.
            System.Data.DataTable dt = dal.getTable("select serial,policy_name from policy");
            System.Collections.Generic.Dictionary<string, string> dicPolicyName = new System.Collections.Generic.Dictionary<string, string>();
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                dicPolicyName.Add(dr["serial"].ToString(), dr["policy_name"].ToString());
            }
            System.Collections.Generic.List<System.Collections.Generic.List<object>> parametersRows = new System.Collections.Generic.List<System.Collections.Generic.List<object>>();
            foreach (string key in policy_data.Keys)
            {
                // An entry with an empty policy_key gets no new apply row. The clear statements
                // above still remove its old rows, which leaves the item with no policy.
                if (policy_data[key].policy_key != string.Empty)
                {
                    parametersRows.Add(new System.Collections.Generic.List<object>() { Guid.NewGuid().ToString(), policy_data[key].policy_key, policyApplytype, key, is_offline_policy });
                    //解除卸載密碼
                    if (policy_pwd_list.ContainsKey(policy_data[key].policy_key))
                    {
                        var pwdPrepare = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                        // Copies the policy's password into file_encrypt_pwd for the user row
                        // whose users_key equals this key, taking org and login details from users
                        // and vorg. The deny_rule_type and encrypt_type value is 3 for users and 1
                        // for departments.
                        pwdPrepare.sql = BelbeTra.DAL.ConnectionManager.TransSQL(string.Format(@"insert into file_encrypt_pwd (file_encrypt_pwd_key, deny_rule_type, org_key
, organization_name, main_key, loginid, encrypt_type, pwd, create_date, create_time, writer_key) 
                        select {0} , {6}, org_key, (select fullname from vorg where org_key=users.org_key)
, users_key, domain_login_id, {6}, '{1}', '{2}', '{3}', '{4}' 
                        from users where users_key ='{5}';", 
                    " NEWID()", policy_pwd_list[policy_data[key].policy_key], now.Date, now.Time, userKey, key, deny_setting_type == DenySettingType.User ? 3 : 1));
                        lstPPS.Add(pwdPrepare);

                    }
                }
            }
            if (policy_data.Count > 0)
            {
                // The first entry's policy_key names the history entry for every item in the
                // group, so this path assumes all entries in the group share one policy.
                get_PolicyApplyHistory_sql(policy_data.Values.First().policy_key, item_key, is_offline_policy, deny_setting_type, dicPolicyName, lstPPS);
            }
            // All apply rows go out as one parameterized statement with one parameter row per
            // item.
            if (parametersRows.Count > 0)
            {
                var parameter = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                parameter.sql = dal.getNewCMD(policy_apply_insertSql);
                parameter.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(policy_apply_insertSql);
                parameter.ParametersRows = parametersRows;
                lstPPS.Add(parameter);

                // Only departments queue change resets here. Users get none from this builder.
                if (deny_setting_type == DenySettingType.Department)
                {
                    if (pac == null)
                    {
                        pac = new policy_apply_changeService();
                    }
                    var lstResult = pac.getResetPolicyApplyChangePS(item_key, DenySettingType.Department);
                    if (lstResult.Count > 0)
                    {
                        lstPPS.AddRange(lstResult);
                    }
                }
            }
        }
        /// <summary>
        /// 取得政策密碼清單
        /// </summary>
        /// <returns></returns>
        private System.Collections.Generic.Dictionary<string, string> getPolicyPwdList()
        {
            //key:policy_key value:pwd
            //只取某一policy最新的一筆
            Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            // Rows are read newest first by create_date, then create_time, so the first row seen
            // for a policy is its latest password.
            string sql = string.Empty;
            sql = @"SELECT fep.main_key,fep.pwd
  FROM file_encrypt_pwd fep
  inner join policy p on fep.main_key=p.serial
  order by create_date desc,create_time desc";

            DataAccessLayer dal = SQL.getDAL();
            System.Data.DataTable dt = dal.getTable(sql);
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Keeps only the first, newest, password. For example, if P1 has passwords dated
                // later and earlier, the later one is kept.
                if (!result.ContainsKey(dr["main_key"].ToString()))
                {
                    result.Add(dr["main_key"].ToString(), dr["pwd"].ToString());

                }
            }
            return result;
        }
        /// <summary>
        /// item_key清除policy_apply
        /// </summary>
        /// <param name="item_key"></param>
        /// <param name="is_offline_policy"></param>
        /// <param name="lstPPS"></param>
        /// <returns></returns>
        private void ClearItemPolicyApply(System.Collections.Generic.List<string> item_key, string is_offline_policy,
            System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS)
        {
            // Both statements delete applies, then policies bound to the items, limited to the
            // requested offline flag. The SqlClient form uses ISNULL subqueries and the MySQL form
            // uses multi-table DELETE with IFNULL.
            string clearSql = string.Empty;
            switch (BelbeTra.DAL.ConnectionManager.ProviderNameString)
            {
                case "System.Data.SqlClient":
                    clearSql = string.Format(@"

DELETE FROM policy_apply 
 WHERE policy_key IN (SELECT serial FROM policy WHERE ISNULL(is_offline_policy,'N')='{1}') 
   AND item_key IN ('{0}');

DELETE FROM policy 
 WHERE serial IN (SELECT serial FROM policy WHERE ISNULL(is_offline_policy,'N')='{1}') 
   AND item_key IN ('{0}');", string.Join("','", item_key), is_offline_policy);
                    break;
                case "MySql.Data.MySqlClient":
                    clearSql = string.Format(@"

DELETE pa FROM policy_apply pa 
INNER JOIN policy p ON p.serial=pa.policy_key
 WHERE IFNULL(p.is_offline_policy,'N')='{1}'
   AND pa.item_key IN ('{0}');

DELETE p FROM policy p
 WHERE IFNULL(is_offline_policy,'N')='{1}'
   AND p.item_key IN ('{0}');", string.Join("','", item_key), is_offline_policy);
                    break;
            }
            // For a provider not listed above, clearSql stays empty and is still queued after
            // TransSQL.
            var p = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
            p.sql = BelbeTra.DAL.ConnectionManager.TransSQL(clearSql);
            lstPPS.Add(p);
        }
        #region 操作ParameterPrepareSql sql
        /// <summary>
        /// Queues one history statement for all given items. The log text is bound as the
        /// policy_apply_memo parameter and is also passed to getProcessApplyHistorySQL.
        /// </summary>
        public void get_PolicyApplyHistory_sql(string policy_key, System.Collections.Generic.List<string> item_key,
            string is_offline_policy, BelbeTraSystem.Enum.DenySettingType deny_setting_type,
            System.Collections.Generic.Dictionary<string, string> dicPolicyName,
            System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS)
        {
            string log_policy_name = string.Empty;
            // With an empty key or a key missing from the name map, the entry uses the no-policy
            // label.
            if (!string.IsNullOrEmpty(policy_key) && dicPolicyName.ContainsKey(policy_key))
            {
                log_policy_name = dicPolicyName[policy_key];
            }
            string rule = _lng.getString("SECURITYPOLICYAPPLY_MSG_APPLYRULE");
            string nopolicy = _lng.getString("SECURITYPOLICYAPPLY_MSG_NOPOLICY");
            string offlinePolicy = _lng.getString("OFFLINESECURITYPOLICYAPPLY");
            // A name such as A'B becomes A''B so it can sit inside a quoted SQL literal. When
            // is_offline_policy is "Y", "--" and the offline label are added after the name or the
            // no-policy label.
            string log_ = string.Format(@"[{0}] {2}:{1} " + "\r\n", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo),
                log_policy_name == string.Empty ? nopolicy + (is_offline_policy == "Y" ? "--" + offlinePolicy : string.Empty) : log_policy_name.Replace("'", "''") + (is_offline_policy == "Y" ? "--" + offlinePolicy : string.Empty), rule);

            var p = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
            DataAccessLayer dal = SQL.getDAL();
            p.ParametersWithAll = new System.Collections.Generic.List<System.Collections.Generic.List<System.Data.Common.DbParameter>>();
            p.ParametersWithAll.Add(new System.Collections.Generic.List<System.Data.Common.DbParameter>() { dal.CreateParameter("policy_apply_memo", log_) });
            // History type is "1" for departments and "0" otherwise, so users are logged as "0".
            string type = deny_setting_type.Equals(DenySettingType.Department) ? "1" : "0";
            p.sql = SQL.create(BelbeTra.DAL.ConnectionManager.ProviderNameString).getProcessApplyHistorySQL(log_, item_key, type);

            lstPPS.Add(p);
        }
        /// <summary>
        /// 執行電腦政策套用Sql建立
        /// </summary>
        /// <param name="policy_key"></param>
        /// <param name="item_keys"></param>
        /// <param name="is_offline_policy"></param>
        /// <param name="lstPPS"></param>
        /// <returns></returns>
        public void get_AddComputer_sql(string policy_key, System.Collections.Generic.List<string> item_keys,
            string is_offline_policy, System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS)
        {
            //建構政策基底
            policyService ps = policyService.create();
            // Starts as null and is always set by one of the branches below before use.
            BelbeTra.Entity.Model.policy policy_data = null;

            //step1 取得政策基底資料
            if (string.IsNullOrEmpty(policy_key))
            {
                // An empty key builds a new default policy under a fresh Guid instead of loading
                // one. The enable_* defaults below are not applied on this branch.
                policy_data = BelbeTra.Entity.Model.policy.Createpolicy(Guid.NewGuid().ToString());
                policy_data.CheckDefaultValue();//一定要將 policy 内空值套入預設值
            }
            else
            {

                System.Collections.Generic.List<BelbeTra.Entity.Model.policy> policyList = ps.GetPloicyBySerialForEntity(policy_key);
                // A key with no stored policy falls back to a new default policy, as for an empty
                // key.
                if (policyList.Count == 0)
                {
                    policy_data = BelbeTra.Entity.Model.policy.Createpolicy(Guid.NewGuid().ToString());
                    policy_data.CheckDefaultValue();//一定要將 policy 内空值套入預設值
                }
                else
                {
                    policy_data = policyList[0];
                    policy_data.CheckDefaultValue();//一定要將 policy 内空值套入預設值
                }
                //以下控制模式必填欄位，若空值則帶入預設值 Y (20131017 for 前端代入)
                if (policy_data.enable_device_deny == string.Empty)
                    policy_data.enable_device_deny = "Y";
                if (policy_data.enable_appdeny == string.Empty)
                    policy_data.enable_appdeny = "Y";
                if (policy_data.enable_urldeny == string.Empty)
                    policy_data.enable_urldeny = "Y";
            }
            // The offline flag comes from the caller and overrides whatever the stored policy
            // held.
            policy_data.is_offline_policy = is_offline_policy;

            //step2.建構電腦政策套用
            ps.userKey = userKey;
            // policyService needs the language and user key set before it builds encrypt-queue and
            // history SQL.
            ps.lng = _lng;
            var sb = new StringBuilder();
            sb.Append(ps.get_file_encrypt_queue_sql(policy_data, item_keys));
            sb.Append(ps.get_PolicyApplyHistory_sql(policy_data, item_keys));
            // The memo is built apart from the SQL and bound as policy_apply_memo, so the history
            // statement reads it from a parameter.
            string policy_apply_memo = ps.get_PolicyApplyHistory(policy_data, item_keys);
            if (sb.Length > 0)
            {
                string sql = sb.ToString();
                if (sb.Length > 0)
                {
                    var p = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                    DataAccessLayer dal = SQL.getDAL();
                    p.ParametersWithAll = new System.Collections.Generic.List<System.Collections.Generic.List<System.Data.Common.DbParameter>>();
                    p.ParametersWithAll.Add(new System.Collections.Generic.List<System.Data.Common.DbParameter>() { dal.CreateParameter("policy_apply_memo", policy_apply_memo) });
                    p.sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);
                    lstPPS.Add(p);
                }
            }
        }
        /// <summary>
        /// Joins keys into an IN list. For example, ["C1","C2"] gives serial in ('C1','C2').
        /// </summary>
        public string GetUpdate_ever_policy_apply(System.Collections.Generic.List<string> item_keys)
        {
            return string.Format(@"update belbetra set ever_policy_apply='Y' where serial in ('{0}');"
                , string.Join("','", item_keys));
        }

        /// <summary>
        /// 新增電腦、部門 政策套用Sql
        /// </summary>
        /// <param name="policy_data"></param>
        /// <param name="item_key"></param>
        /// <param name="is_offline_policy"></param>
        /// <param name="dtTree"></param>
        /// <param name="isClearToDefaultPolicy"></param>
        /// <param name="lstPPS"></param>
        /// <returns></returns>
        public void get_Add_Computer_Policy_apply_sql(System.Collections.Generic.Dictionary<string, PolicyApplyInfo> policy_data, System.Collections.Generic.List<string> item_key,
            string is_offline_policy, System.Collections.Generic.List<PolicyApply> dtTree,
            bool isClearToDefaultPolicy, System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS)
        {
            //Step 10.1
            System.Collections.Generic.Dictionary<string, List<string>> todo = new System.Collections.Generic.Dictionary<string, List<string>>();
            // Groups computers by their policy key. For example, {C1:P1, C2:P1, C3:P2} becomes
            // {P1:[C1,C2], P2:[C3]}, so get_AddComputer_sql runs once per policy. An empty policy
            // key forms its own group and gets a default policy.
            foreach (string key in policy_data.Keys)
            {
                if (!todo.ContainsKey(policy_data[key].policy_key))
                {
                    var data = new List<string>();
                    data.Add(key);
                    todo.Add(policy_data[key].policy_key, data);
                }
                else
                {
                    var data = todo[policy_data[key].policy_key];
                    data.Add(key);
                    todo[policy_data[key].policy_key] = data;
                }
            }
            foreach (string key in todo.Keys)
            {
                // The encrypt-queue and history statements are queued here, before the clear and
                // insert statements below in the same batch.
                get_AddComputer_sql(key, todo[key], is_offline_policy, lstPPS);
            }
            if (isClearToDefaultPolicy)
            {
                //因政策基底為空時，清除使用者延伸政策
                System.Text.StringBuilder clearSQL = new System.Text.StringBuilder();
                clearSQL = policyService.create().get_policy_associate_clear_sql(clearSQL, string.Empty, string.Join("','", item_key), is_offline_policy);
                var clearParameter = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                clearParameter = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                clearParameter.sql = BelbeTra.DAL.ConnectionManager.TransSQL(clearSQL.ToString());
                lstPPS.Add(clearParameter);
            }
            // Runs after the per-policy statements and before the new apply rows, so the fresh
            // inserts are not removed.
            ClearItemPolicyApply(item_key, is_offline_policy, lstPPS);

            DataAccessLayer dal = SQL.getDAL();
            System.Collections.Generic.List<System.Collections.Generic.List<object>> parametersRows = new System.Collections.Generic.List<System.Collections.Generic.List<object>>();

            //以供判斷電腦是否有指派
            System.Collections.Generic.List<string> computerLists = new System.Collections.Generic.List<string>();
            foreach (string key in policy_data.Keys)
            {
                // Only computers with a non-empty policy key get an apply row and the
                // ever_policy_apply flag. Deny type 0 marks a computer.
                if (policy_data[key].policy_key != string.Empty)
                {
                    computerLists.Add(key);
                    parametersRows.Add(new System.Collections.Generic.List<object>() { Guid.NewGuid().ToString(), policy_data[key].policy_key, 0, key, is_offline_policy });
                }
            }

            if (computerLists.Count > 0)
            {
                var everPolicyApply = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                //以供判斷電腦是否有指派
                everPolicyApply = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                everPolicyApply.sql = BelbeTra.DAL.ConnectionManager.TransSQL(GetUpdate_ever_policy_apply(computerLists));

                lstPPS.Add(everPolicyApply);

            }

            // Change resets are queued for every computer key in the group, including those
            // cleared to no policy, but only when at least one apply row is inserted.
            if (parametersRows.Count > 0)
            {
                var parameter = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                parameter.sql = dal.getNewCMD(policy_apply_insertSql);
                parameter.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(policy_apply_insertSql);
                parameter.ParametersRows = parametersRows;
                lstPPS.Add(parameter);
                if (pac == null)
                {
                    pac = new policy_apply_changeService();
                }
                var lstResult = pac.getResetPolicyApplyChangePS(item_key, DenySettingType.Computer);
                if (lstResult.Count > 0)
                {
                    lstPPS.AddRange(lstResult);
                }
            }

        }
        #endregion

        /// <summary>
        /// 政策套用重新增加
        /// </summary>
        /// <param name="policy_keys">policy_keys</param>
        /// <returns>批次執行結果</returns>
        public BelbeTraSystem.Struct.Result reApplyPolicy(System.Collections.Generic.List<string> policy_keys)
        {
            // An empty policy_keys list runs nothing and returns Error false with an empty Value.
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sbSql = new StringBuilder();
            foreach (string policyKey in policy_keys)
            {
                // For each policy, queues change rows for applied items that are not yet in
                // policy_apply_change. The statements are joined and run in one call.
                sbSql.AppendFormat(@"
INSERT INTO policy_apply_change(serial,item_type,item_key)
SELECT NEWID(), deny_setting_type,item_key
FROM policy_apply
WHERE policy_key='{0}' AND item_key IN
(
SELECT item_key
  FROM policy_apply
  WHERE policy_key='{0}'
  AND item_key NOT IN
    (select distinct item_key from policy_apply_change)
 );", policyKey);
            }
            if (sbSql.Length > 0)
            {
                result = dal.ExecuteNoneQuery(sbSql.ToString());
            }
            return result;
        }
        /// <summary>
        /// 重套政策 (方式：刪除政策與套用，寫回電腦政策預設套用)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="policy_key"></param>
        /// <param name="login_id"></param>
        /// <returns></returns>
        public BelbeTraSystem.Struct.Result reApplyPolicDefaultNonDefaultByComputer(BelbeTraSystem.Enum.Policy_Setting_Type type, string policy_key, string login_id)
        {
            // Needs lng set. Without it, the method returns an error result before touching the
            // database.
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            if (_lng == null)
            {
                result.Error = true;
                result.Value = "no language read";
                return result;
            }
            _lng.getUserString("POLICYAPPLY_GC_DEFAULT");

            string log_openall = _lng.getUserString("POLICYAPPLY_GC_OPEN_ALL");
            DataAccessLayer dal = SQL.getDAL();

            // The targets are active, non-disabled computers with no policy_apply row at all.
            List<string> allcomppu = dal.GetRecord(string.Format(@" select distinct serial from belbetra where isdelete=0 and recorddisable='N' and serial not in (select distinct item_key from policy_apply);"));

            StringBuilder sb = new StringBuilder();
            policy_applyService ps = policy_applyService.create();
            manage_changeService change_service = manage_changeService.create();
            // Both branches build a console log of "name|label" pairs for the target computers and
            // queue encrypt-queue SQL. They differ only in the policy used: a new default policy,
            // or the one loaded by policy_key.
            if (type == Policy_Setting_Type.default_policy)
            {
                //建構政策基底
                BelbeTra.Entity.Model.policy pobj = BelbeTra.Entity.Model.policy.Createpolicy(Guid.NewGuid().ToString());
                pobj.CheckDefaultValue();//一定要將 policy 内空值套入預設值

                string sqlGetComputerName = string.Format(@"select serial,computername from belbetra where ISNULL(isdelete,0)=0;");
                if (BelbeTra.DAL.ConnectionManager.ProviderNameString == "MySql.Data.MySqlClient")
                {
                    sqlGetComputerName = dal.ConverToMySQL(sqlGetComputerName, true);
                }
                // pcKeyClass properties match the serial and computername columns of the query so
                // rows map by name.
                List<pcKeyClass> pcKey = BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<pcKeyClass>(
                             sqlGetComputerName).ToList<pcKeyClass>();
                Hashtable htpc = new Hashtable();
                for (int i = 0; i < pcKey.Count; i++)
                {
                    // Keeps the first name per serial so a repeated key does not throw on
                    // Hashtable.Add.
                    if (!htpc.Contains(pcKey[i].serial))
                    {
                        htpc.Add(pcKey[i].serial, pcKey[i].computername);
                    }
                }
                StringBuilder logs = new StringBuilder();
                int allcompcnt = allcomppu.Count;
                for (int i = 0; i < allcompcnt; i++)
                {
                    string _str = allcomppu[i];
                    if (htpc.Contains(_str))
                    {
                        logs.Append(htpc[_str].ToString() + "|" + log_openall + ",");

                    }
                }
                //紀錄操作log
                try
                {
                    // The log text is "1_" followed by comma-separated entries with the trailing
                    // comma trimmed. Any exception from logging is swallowed, so logging never
                    // stops the reapply.
                    change_service.LogConsoleAction(login_id, "1_" + logs.ToString().TrimEnd(new char[] { ',' })
                    , ps.CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY, ps.CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_SAVE);
                }
                catch (Exception)
                {
                }

                //DenySettingType.Computer 電腦政策套用Sql
                policyService service = policyService.create();
                service.userKey = userKey;
                sb.Append(service.get_file_encrypt_queue_sql(pobj, allcomppu));
            }
            else if (type == Policy_Setting_Type.new_policy)
            {
                //只有一台 sql 較快，多台 perl 較快, 只會有一台在發生效果，故直接使用 程式處理！
                System.Data.DataTable dt_pckey = dal.getTable("select computer_guid, computername from belbetra where isdelete=0");//check option is in or belbetra
                Hashtable htpc = new Hashtable();

                int pckeycnt = dt_pckey.Rows.Count;
                for (int i = 0; i < pckeycnt; i++)
                {
                    if (!htpc.Contains(dt_pckey.Rows[i]["computer_guid"].ToString()))
                    {
                        htpc.Add(dt_pckey.Rows[i]["computer_guid"].ToString(), dt_pckey.Rows[i]["computername"].ToString());
                    }
                }
                dt_pckey.Dispose();
                //建構政策基底
                System.Collections.Generic.List<BelbeTra.Entity.Model.policy> policyList = policyService.create().GetPloicyBySerialForEntity(policy_key);
                BelbeTra.Entity.Model.policy policy_data = null;
                // When policy_key matches no policy, a new default policy is used, so the log
                // shows that policy's name.
                if (policyList.Count == 0)
                {
                    policy_data = BelbeTra.Entity.Model.policy.Createpolicy(Guid.NewGuid().ToString());
                    policy_data.CheckDefaultValue();//一定要將 policy 内空值套入預設值
                }
                else
                {
                    policy_data = policyList[0];
                    policy_data.CheckDefaultValue();//一定要將 policy 内空值套入預設值
                }
                //以下控制模式必填欄位，若空值則帶入預設值 Y (20131017 for 前端代入)
                if (policy_data.enable_device_deny == string.Empty)
                    policy_data.enable_device_deny = "Y";
                if (policy_data.enable_appdeny == string.Empty)
                    policy_data.enable_appdeny = "Y";
                if (policy_data.enable_urldeny == string.Empty)
                    policy_data.enable_urldeny = "Y";
                StringBuilder logs = new StringBuilder();

                int allcompcnt = allcomppu.Count;
                for (int i = 0; i < allcompcnt; i++)
                {
                    string _str = allcomppu[i];
                    if (htpc.Contains(_str))
                    {
                        logs.Append(htpc[_str].ToString() + "|" + policy_data.policy_name + ",");

                    }
                }
                dt_pckey.Dispose();

                //紀錄操作log
                try
                {
                    change_service.LogConsoleAction(login_id, "1_" + logs.ToString().TrimEnd(new char[] { ',' })
                    , ps.CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY, ps.CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_SAVE);
                }
                catch (Exception)
                {
                }

                #region 新增密碼相關
                policyService service = policyService.create();
                service.userKey = userKey;
                sb.Append(service.get_file_encrypt_queue_sql(policy_data, allcomppu));
                #endregion
            }
            string p = sb.ToString();
            result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            result.Value = string.Empty;
            if (p.Length > 0)
            {
                // The whole batch is passed through ConverToMySQL before it runs, whatever the
                // provider.
                p = dal.ConverToMySQL(p, true);
                result = dal.ExecuteNoneQuery(p, true, true);
            }
            return result;
        }

        /// <summary>
        /// 增加政策套用或指派 資料最終使用的未定案方式
        /// </summary>
        /// <returns></returns>
        public string GetDeleteSql(string item_key,string _is_offline_policy)
        {
            // Returns the delete text without running it. It removes the item's applies whose
            // policy matches the offline flag. The DELETE-alias-JOIN form is used with ISNULL.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"delete pa from policy_apply pa inner join policy p on pa.policy_key=p.serial
 where pa.item_key='{0}' and ISNULL(p.is_offline_policy,'N')='{1}' ;", item_key, _is_offline_policy);
            return sb.ToString();
        }
        /// <summary>
        /// Returns a one-entry list holding a literal insert with a new Guid as the apply key. The
        /// deny type is written as a quoted value.
        /// </summary>
        public System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> GetInsertPPS(string item_key, string new_policy_key, string _DenyType, string _is_offline_policy)
        {
            System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS = new System.Collections.Generic.List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql>();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"
insert into policy_apply(policy_apply_key,policy_key,deny_setting_type,item_key,is_offline_policy)
values('{0}','{1}','{2}','{3}','{4}');",
                      Guid.NewGuid().ToString(), new_policy_key, _DenyType, item_key, _is_offline_policy);
            var p = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
            p.sql = sb.ToString();
            lstPPS.Add(p);
            return lstPPS;
        }

        #region other class
        /// <summary>
        /// A plain holder of an item type and key. item_type starts at 0.
        /// </summary>
        public class policy_apply_change
        {
            public int item_type = 0;
            public string item_key;
        }

        /// <summary>
        /// Row shape for ExecuteStoreQuery in the default-policy reapply. The property names must
        /// match the selected column names.
        /// </summary>
        public class pcKeyClass
        {
            public string serial { get; set; }
            public string computername { get; set; }
        }
        #endregion
    }
}
