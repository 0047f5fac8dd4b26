/*
 * Manages enforcement policies stored in the database by building SQL text, running it through the
 * DataAccessLayer from SQL.getDAL(), and returning DataTables, entity lists or Result objects.
 * Copy_policy duplicates a policy and its child tables: it takes a fresh name from
 * GetPolicyCopyName, builds the column list from GetPolicyColumns and the matching SELECT list
 * from GetNewCopiedValue, and runs every INSERT as one batch. The lookup methods take one key or a
 * comma-separated list of keys and escape them with SqlText before embedding. The
 * file-encryption-password helpers compare the new password with the stored one and write rows
 * only when it has changed.
 */
using BelbeTraLibrary.Commons;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraSystem;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Entity.Model;
using System.Data.OleDb;
using System.Linq;
using BelbeTra.Entity.Pclist;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using System.Text;

#region BLL
namespace BelbeTra.BLL {
    public partial class policyService : BaseService {
        /// <summary>
        /// Queries below compare with ISNULL(is_offline_policy,'N'), so a NULL column counts the
        /// same as IS_OFFLINE_POLICY_N.
        /// </summary>
        public const string IS_OFFLINE_POLICY_Y = "Y";
        public const string IS_OFFLINE_POLICY_N = "N";
        /// <summary>
        /// 應用政策對像類型: 依組織
        /// </summary>
        public const string POLICY_APPLY_TYPE_ORG = "2";
        /// <summary>
        /// 應用政策對像類型: 依用戶
        /// </summary>
        public const string POLICY_APPLY_TYPE_USER = "1";
        /// <summary>
        /// 應用政策對像類型: 依電腦
        /// </summary>
        public const string POLICY_APPLY_TYPE_COMPUTER = "0";

        /// <summary>
        /// Reads the AppSettings value on every access and keeps it within 1..100, falling back to
        /// 100 otherwise.
        /// </summary>
        public static int WebWhiteListLimit {
            get {
                string WebWhiteListLimitStr = Utility.ReadConfig("AppSettings", "WebWhiteListLimit");
                int ret = 0;
                // Missing, non-numeric or out-of-range text gives 100; for example "50" gives 50,
                // while "0", "150" and "abc" all give 100.
                ret = int.TryParse(WebWhiteListLimitStr, out ret) ? ret > 100 || ret < 1 ? 100 : ret : 100;
                return ret;
            }

        }

        /// <summary>
        /// Same rule as WebWhiteListLimit, read from the WebUploadBackWhiteListLimit key: a value
        /// that parses within 1..100 is kept, anything else becomes 100.
        /// </summary>
        public static int WebUploadBackupWhiteListLimit
        {
            get
            {

                string webUploadBackupWL = Utility.ReadConfig("AppSettings", "WebUploadBackWhiteListLimit");
                int ret = 0;
                ret = int.TryParse(webUploadBackupWL, out ret) ? ret > 100 || ret < 1 ? 100 : ret : 100;
                return ret;
            }

        }
        
        const string policy_audit_files_detail_sql = @"
INSERT INTO policy_audit_files_detail
           (serial
           ,policy_key
           ,scan_path
           ,include_sub_folder
           ,scan_conditions
           ,audit_action_add
           ,audit_action_delete
           ,audit_action_modify
           ,audit_action_rename
           ,audit_action_read
           ,enable_data_backup
           ,save_file_path
           ,account
           ,password
           ,domain_name)
     VALUES
           (<serial, nvarchar(50),>
           ,<policy_key, nvarchar(50),>
           ,<scan_path, nvarchar(255),>
           ,<include_sub_folder, nvarchar(1),>
           ,<scan_conditions, nvarchar(255),>
           ,<audit_action_add, nvarchar(1),>
           ,<audit_action_delete, nvarchar(1),>
           ,<audit_action_modify, nvarchar(1),>
           ,<audit_action_rename, nvarchar(1),>
           ,<audit_action_read, nvarchar(1),>
           ,<enable_data_backup, nvarchar(1),>
           ,<save_file_path, nvarchar(255),>
           ,<account, nvarchar(255),>
           ,<password, nvarchar(255),>
           ,<domain_name, nvarchar(255),>)";
	      
        //加密檔密碼
        public const string sql_insert_file_encrypt_pwd_computer_or_user = @"insert into file_encrypt_pwd (file_encrypt_pwd_key, deny_rule_type, main_key, pwd
, create_date, create_time, writer_key,encrypt_type,computer_name,org_key,organization_name,loginid) 
values ('{0}' , 1, '{1}', '{2}', '{3}', '{4}','{5}',{6},'{7}','{8}','{9}','{10}'); ";
        /// <summary>
        /// Format template for a policy-level row in file_encrypt_pwd: {0} new row key, {1} policy
        /// key, {2} encrypted password, {3} date, {4} time, {5} writer key, with encrypt_type fixed
        /// at 2. The computer-or-user template above adds {6} as an unquoted encrypt_type, followed
        /// by computer, org and login fields.
        /// </summary>
        public const string sql_insert_file_encrypt_pwd_policy = @"insert into file_encrypt_pwd (file_encrypt_pwd_key, deny_rule_type, main_key, pwd
, create_date, create_time, writer_key,encrypt_type) values ('{0}' , 1, '{1}', '{2}', '{3}', '{4}','{5}',2); ";
        public const string symbol = "▶▶";
        public string userKey { get; set; }
        public string userID { get; set; }
        public BelbeTraLibrary.Languages lng { get; set; }
        /// <summary>
        /// The constructor is private, so instances are obtained only through this factory.
        /// </summary>
        public static policyService create() {
            policyService c = new policyService();
            return c;
        }

        private string _DenyType = "0";

        public string DenyType {
            get {
                return _DenyType;
            }
            set {
                _DenyType = value;
            }
        }

        private policyService() {

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null comes back as null, which string.Format writes as an empty string.
        /// </summary>
        private static string SqlText(string value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds the first unused name of the form base-copyN for N = 0, 1, 2, ... among policies
        /// with the same offline flag. A null policy_name throws at the Contains call.
        /// </summary>
        public string GetPolicyCopyName(string policy_name,string is_offline_policy)
        {

            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sb = new StringBuilder();
            // Strips everything from the last "-copy" onward, so copying "Sales-copy2" numbers
            // against "Sales" and never produces "Sales-copy2-copy0".
            string strPolicyName = policy_name.Contains("-copy")? policy_name.Substring(0,policy_name.LastIndexOf("-copy")): policy_name;

            // One query loads every name that starts with the base so the loop can test candidates
            // in memory. SUBSTRING up to DATALENGTH returns the whole name, because DATALENGTH is
            // never less than the character count.
            sb.AppendFormat(@"
  SELECT policy_name 
    FROM policy 
   WHERE ISNULL(is_offline_policy, 'N') = '{0}' 
         AND SUBSTRING(policy_name, 1, DATALENGTH(policy_name)) LIKE '{1}%' 
ORDER BY SUBSTRING(policy_name, 1, DATALENGTH(policy_name))", SqlText(is_offline_policy), SqlText(strPolicyName));
            DataTable dtPolicy = dal.getTable(sb.ToString());

            string PN = string.Empty;
            // Example: if "Sales-copy0" and "Sales-copy2" exist, i = 0 is taken, i = 1 is free,
            // and "Sales-copy1" is returned.
            for (int i = 0; i < int.MaxValue; i++)
            {
                PN = strPolicyName + "-copy" + i.ToString();

                var PNDR = dtPolicy.AsEnumerable().Where(dr1 => dr1.Field<string>("policy_name") == PN).ToList();

                if (PNDR.Count == 0)
                    break;//這個代表沒有
            }

            return PN;
        }

        /// <summary>
        /// The single column list shared by both sides of the INSERT...SELECT in Copy_policy.
        /// Target columns and selected values line up only by position, so any column added here is
        /// copied as it stands unless GetNewCopiedValue replaces it.
        /// </summary>
        public string GetPolicyColumns()
        {
            return @"serial
           ,policy_name
           ,memo
           ,deny_cd
           ,deny_floppy
           ,deny_external
           ,deny_network_hd
           ,deny_cd_attribute
           ,deny_floppy_attribute
           ,deny_external_attribute
           ,deny_network_hd_attribute
           ,deny_communicate_com
           ,deny_communicate_lpt
           ,deny_communicate_ultrared_rays
           ,deny_communicate_usb
           ,deny_ommunicate_blue_tooth
           ,deny_communicate_ms_activesync
           ,deny_modem
           ,deny_wirless
           ,deny_external_nic
           ,storage_allow_time
           ,storage_deny_mode
           ,deny_usb_devices
           ,software_deny_mode
           ,application_key
           ,software_allow_time
           ,url_key
           ,url_allow_time
           ,url_deny_mode
           ,enable_files_audit
           ,audit_action_add
           ,audit_action_delete
           ,audit_action_modify
           ,audit_action_rename
           ,enable_data_backup
           ,save_file_path
           ,account
           ,password
           ,domain_name
           ,enable_capture
           ,capture_range_time
           ,capture_time
           ,capture_type
           ,capture_max_save_space
           ,capture_space_type
           ,captuer_application_key
           ,is_default
           ,enable_energy_saving
           ,enable_screen_saving
           ,screen_saving_idle_time
           ,enable_power_saving
           ,power_saving_mode
           ,power_saving_idle_time
           ,enable_alart_message
           ,alart_message_left_time
           ,audit_setting_app_usage
           ,audit_setting_url
           ,audit_setting_printer
           ,audit_setting_im
           ,deny_msn_transfer
           ,enable_file_encrypt
           ,file_encrypt_expire
           ,file_encrypt_days
           ,apply_by
           ,item_key
           ,is_customize_policy
           ,enable_device_deny
           ,enable_appdeny
           ,enable_urldeny
           ,enable_prtscr_deny
           ,is_firewall_enable
           ,url_key_always_deny
           ,water_mark_alpha
           ,deny_portable_device
           ,deny_camera
           ,deny_upload_file
           ,water_print_enable
           ,water_print_txtrule
           ,water_print_position
           ,is_offline_policy
           ,is_storagedeny_hddlow
           ,storagedeny_hddlow_size
           ,storagedeny_hddlow_type
           ,is_auditlog_hddlow
           ,auditlog_hddlow_size
           ,auditlog_hddlow_type
           ,is_gateway_enable
           ,gateways
           ,enable_network_flow
           ,enable_recently
           ,water_mark_fontname
           ,water_mark_fonsize
           ,skype_deny_screen_share
           ,capture_image_quality
           ,enable_green_software
           ,netshare_deny
           ,ssid_key
           ,deny_communicate_com_limited
           ,deny_camera_limited
           ,deny_wirless_limited
           ,deny_communicate_ultrared_rays_limited
           ,deny_portable_device_limited
           ,deny_modem_limited
           ,deny_communicate_usb_limited
           ,deny_ommunicate_blue_tooth_limited
           ,deny_external_nic_limited
           ,deny_communicate_lpt_limited
           ,deny_cd_limited
           ,deny_floppy_limited
           ,deny_external_limited
           ,deny_network_hd_limited
           ,limited_start_time
           ,limited_end_time
           ,whitelist_key
           ,deny_upload_file_whitelist
           ,deny_msn_transfer_mode
           ,deny_line_screen_capture
           ,enable_violation_app
           ,enable_violation_url
           ,enable_violation_usb
           ,enable_violation_portable
           ,modify_history
           ,deny_qq_screen_capture
           ,deny_wechat_screen_capture
           ,qq_deny_screen_share
           ,wifi_location_control";


        }

        /// <summary>
        /// Turns the column list into a SELECT list for the copy. Each column named as a key in the
        /// dictionary is swapped for that key's SQL expression, and every other column stays a
        /// plain column reference so its value is copied from the source row.
        /// </summary>
        public string GetNewCopiedValue(Dictionary<string,string> dicFieldsToReplace)
        {
            // Trim removes the newlines and indentation that the verbatim list carries around each
            // name, so entries compare equal to plain keys such as "serial".
            List<string> lstPolicyColumns = new List<string>(GetPolicyColumns().Split(',').Select(i => i.Trim().TrimEnd()).ToList<string>());
            
            foreach (var item in dicFieldsToReplace)
            {
                // Keys that are not policy columns are ignored. Example: {"serial": "'abc'"} gives
                // "'abc',policy_name,memo,...".
                if (lstPolicyColumns.Contains(item.Key)) {
                    var index = lstPolicyColumns.FindIndex(x => x.Equals(item.Key));
                    if (index >= 0) lstPolicyColumns[index] = item.Value;
                }
            }

            return string.Join(",", lstPolicyColumns);

        }

        /// <summary>
        /// Copies one policy and its related rows under a new GUID. On success Value holds the new
        /// key. If the source serial is not found, Error is set and Value is "No Policy Data"; if
        /// execution fails, the Result comes from the data layer.
        /// </summary>
        public Result Copy_policy(string Policy_key) {
            Result rtn = new Result();
            rtn.Error = false; rtn.Value = string.Empty;

            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sb = new StringBuilder();


            sb.AppendFormat(@"
SELECT is_offline_policy,policy_name
  FROM policy 
 WHERE serial = N'{0}'; ", SqlText(Policy_key));
            DataTable dtPolicy = dal.getTable(sb.ToString());

            if (dtPolicy.Rows.Count == 0) {
                rtn.Error = true;
                rtn.Value = "No Policy Data";
                return rtn;
            }

            // A NULL offline flag is read as "N", so the copy name is numbered among online
            // policies, matching the ISNULL test in GetPolicyCopyName.
            string is_offline_policy = dtPolicy.Rows[0].IsNull("is_offline_policy") ? policyService.IS_OFFLINE_POLICY_N : dtPolicy.Rows[0].Field<string>("is_offline_policy");
            string strPolicyName = string.Empty;

            strPolicyName = dtPolicy.Rows[0]["policy_name"].ToString();

            var NPN = GetPolicyCopyName(strPolicyName,is_offline_policy);

            List<DataAccessLayer.ParameterPrepareSql> l_manyPsql = new List<DataAccessLayer.ParameterPrepareSql>();
            
            string policyNewKey = System.Guid.NewGuid().ToString();
            rtn.Value = policyNewKey;

            Dictionary<string, string> dicFieldsToReplace = new Dictionary<string, string>();
            // Replaced values are SQL literals, so they carry their own quotes. The copy gets the
            // new key and the new name, and it is never marked as the default policy even when the
            // source is.
            dicFieldsToReplace.Add("serial", string.Format("'{0}'", policyNewKey) );
            dicFieldsToReplace.Add("policy_name", string.Format("'{0}'", SqlText(NPN)));
            dicFieldsToReplace.Add("is_default","'N'");

            var PolicyColumns = GetPolicyColumns();
            var PolicyNewValue = GetNewCopiedValue(dicFieldsToReplace);


            // Copies the policy row itself by selecting the source row by its serial; the column
            // list and the rewritten SELECT list both come from GetPolicyColumns, so they stay
            // aligned.
            sb.AppendFormat(@"
INSERT INTO dbo.policy
           ({0})
     SELECT {1}
       FROM policy
      WHERE serial='{2}';", PolicyColumns, PolicyNewValue, SqlText(Policy_key));

            //copy policy_audit_files_detail
            sb.AppendFormat(@"
INSERT INTO policy_audit_files_detail(serial, policy_key, scan_path, include_sub_folder, scan_conditions, audit_action_add, audit_action_delete, audit_action_modify, audit_action_rename, enable_data_backup, save_file_path, account, password, domain_name, audit_action_read) 
     SELECT newid(), '{0}', scan_path, include_sub_folder, scan_conditions, audit_action_add, audit_action_delete, audit_action_modify, audit_action_rename, enable_data_backup, save_file_path, account, password, domain_name, audit_action_read 
       FROM policy_audit_files_detail 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));


            //copy policy_deny_app
            sb.AppendFormat(@"
INSERT INTO policy_deny_app(serial,policy_key,app_key,type) 
     SELECT newid(),'{0}',app_key,type
       FROM policy_deny_app 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_screencapture_app
            sb.AppendFormat(@"
INSERT INTO policy_screencapture_app(serial,policy_key,app_key) 
     SELECT newid(),'{0}',app_key 
       FROM policy_screencapture_app 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_url
            sb.AppendFormat(@"
INSERT INTO policy_url(serial,policy_key,url_key,always_deny) 
     SELECT newid(),'{0}',url_key,always_deny 
       FROM policy_url 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_usb_devices
            sb.AppendFormat(@"
INSERT INTO policy_usb_devices(serial,policy_key,usb_key,read_only) 
     SELECT newid(),'{0}',usb_key,read_only 
       FROM policy_usb_devices 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_ssid
            sb.AppendFormat(@"
INSERT INTO policy_ssid(serial, policy_key, ssid, mac, ssid_key) 
     SELECT newid(),'{0}', ssid, mac, ssid_key
       FROM policy_ssid 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_web_upload_whitelist
            sb.AppendFormat(@"
INSERT INTO policy_web_upload_whitelist(serial, policy_key, whitelist_key) 
     SELECT newid(),'{0}', whitelist_key
       FROM policy_web_upload_whitelist 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_portable_devices
            sb.AppendFormat(@"
INSERT INTO policy_portable_devices(serial,policy_key,portable_devices_key) 
     SELECT newid(),'{0}',portable_devices_key 
       FROM policy_portable_devices 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key));

            //copy policy_deny_im_transfer
            sb.AppendFormat(@"
INSERT INTO policy_deny_im_transfer(serial,policy_key,im_name,deny_mode) 
     SELECT {0},'{1}',im_name,deny_mode
       FROM policy_deny_im_transfer 
      WHERE policy_key='{2}';", dal.isMySQL ? "UUID_TO_BIN(UUID())" : "newid()", policyNewKey, SqlText(Policy_key));

            //copy policy_firewall_rules
            sb.AppendFormat(@"
INSERT INTO policy_firewall_rules(serial,policy_key,firewall_rules_key) 
     SELECT {0},'{1}',firewall_rules_key
       FROM policy_firewall_rules 
      WHERE policy_key='{2}';", dal.isMySQL ? "UUID_TO_BIN(UUID())" : "newid()", policyNewKey, SqlText(Policy_key));


            //copy policy_gateway
            sb.AppendFormat(@"
INSERT INTO policy_gateway(serial, policy_key, mac, [desc],gateway_key) 
     SELECT {2},'{0}', mac, [desc],gateway_key
       FROM policy_gateway 
      WHERE policy_key='{1}';", policyNewKey, SqlText(Policy_key), dal.ProviderName == "MySql.Data.MySqlClient" ? "UUID_TO_BIN(UUID())" : "newid()");

            //copy policy_src_watermark 

            var NewSerial = DataAccessLayer.StrToGuid(isMySQL, policyNewKey);
            // From here on, keys go through StrToGuid and the serial expression comes from
            // SerialByDBType, so these templates leave the keys unquoted and insert them exactly
            // as the helpers return them.
            var OldSerial = DataAccessLayer.StrToGuid(isMySQL, Policy_key);
            var serialByDBType = DataAccessLayer.SerialByDBType(isMySQL);

            sb.AppendFormat(@"
INSERT INTO policy_src_watermark(serial, policy_key, enable, fullscreen,pic_start_x,pic_start_y,watermark_text,font,font_size,text_start_x,text_start_y
,text_rotation,transparency,horizontal_spacing,vertical_spacing,text_color,fullfill,type) 
     SELECT {2},{0}, enable, fullscreen,pic_start_x,pic_start_y,watermark_text,font,font_size,text_start_x,text_start_y
,text_rotation,transparency,horizontal_spacing,vertical_spacing,text_color,fullfill,type
       FROM policy_src_watermark 
      WHERE policy_key={1};", NewSerial, OldSerial, serialByDBType);

            //copy policy_src_watermark_app
            sb.AppendFormat(@"
INSERT INTO policy_src_watermark_app(serial, policy_key, app_key) 
     SELECT {2},{0}, app_key
       FROM policy_src_watermark_app 
      WHERE policy_key={1};", NewSerial, OldSerial, serialByDBType);

            //copy policy_web_upload_backup
            sb.AppendFormat(@"
INSERT INTO policy_web_upload_backup(serial,policy_key,enable,backup_path,available_space_limit,account,password,domain_name,whitelist_enable)
     SELECT {2},{0},enable,backup_path,available_space_limit,account,password,domain_name,whitelist_enable
       FROM policy_web_upload_backup 
      WHERE policy_key={1};", NewSerial, OldSerial, serialByDBType);

            //copy policy_web_upload_backup_whitelist
            sb.AppendFormat(@"
INSERT INTO policy_web_upload_backup_whitelist(serial, policy_key, whitelist_key) 
     SELECT {2},{0}, whitelist_key
       FROM policy_web_upload_backup_whitelist 
      WHERE policy_key={1};", NewSerial, OldSerial, serialByDBType);

            // VPN assignments are copied only when the installation's CustomID matches this value;
            // elsewhere policy_vpn is left out of the batch.
            if (Utility.CustomID == BelbeTraLibrary.Enums.CustomID.KK_rallelia)
            {
                sb.AppendFormat(@"
INSERT INTO policy_vpn(serial, policy_key, vpn_key) 
     SELECT {2},{0}, vpn_key
       FROM policy_vpn 
      WHERE policy_key={1};", NewSerial, OldSerial, serialByDBType);
            }

            //執行copy所有資料(但這時候不含選單設定)

            DataAccessLayer.ParameterPrepareSql psqlCopyOperation = new DataAccessLayer.ParameterPrepareSql();
            // The whole batch goes through dal.ConverToMySQL and is added as a single
            // ParameterPrepareSql entry, so all the INSERTs are submitted in one ExecuteNoneQuery
            // call.
            psqlCopyOperation.sql = dal.ConverToMySQL(sb.ToString(), true);
            l_manyPsql.Add(psqlCopyOperation);
            // This call replaces rtn, which discards the key stored earlier; the key is written
            // back only when there was no error.
            rtn = dal.ExecuteNoneQuery(l_manyPsql, true, true);
            if (!rtn.Error)
            {
                rtn.Value = policyNewKey;
            }
            return rtn;
        }
        /// <summary>
        /// Returns the policy row with two extra columns, is_scr_watermark_enable and
        /// is_web_upload_backup_enable, each defaulting to 'N' when the child's enable is NULL.
        /// Both joins are INNER, so a policy without a row in policy_src_watermark or
        /// policy_web_upload_backup yields an empty table.
        /// </summary>
        public DataTable GetPloicyBySerial(string serial) {
            DataAccessLayer dal = SQL.getDAL();

            string JoinSrcWatermark = string.Empty;
            string PSWENABLE = string.Empty;//policy_src_watermark_enable

            // GuidToStr converts the child's policy_key into a form that can be compared with
            // p.serial on the current database type; the empty alias leaves it as a bare
            // expression for the ON clause.
            string strPK4policy_src_watermark_pk = DataAccessLayer.GuidToStr(dal.isMySQL, "psw.policy_key", "");
            JoinSrcWatermark = string.Format("INNER JOIN policy_src_watermark psw ON {0}=p.serial", strPK4policy_src_watermark_pk);
            PSWENABLE = ", ISNULL(psw.enable,'N') AS is_scr_watermark_enable";

            string JoinWebUploadBackup = string.Empty;
            string enableWebUploadBackup = string.Empty;

            string strPK4web_upload_backup_pk = DataAccessLayer.GuidToStr(dal.isMySQL, "pwub.policy_key", "");
            JoinWebUploadBackup = string.Format("INNER JOIN policy_web_upload_backup pwub ON {0}=p.serial", strPK4web_upload_backup_pk);
            enableWebUploadBackup = ", ISNULL(pwub.enable,'N') AS is_web_upload_backup_enable";

            // Placeholders are out of order on purpose: {1} and {3} add the extra columns after
            // p.*, while {2} and {4} place the matching joins after FROM.
            string sql = string.Format(@"SELECT p.* {1} {3}
                FROM policy p
{2} {4}
                WHERE p.serial=N'{0}'", SqlText(serial),PSWENABLE,JoinSrcWatermark,enableWebUploadBackup,JoinWebUploadBackup);
            return dal.getTable(sql);
        }

        /// <summary>
        /// 依policy serial 取 policy Entity[PolicyController-Views]
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public List<policy> GetPloicyBySerialForEntity(string serial) {
            // Loads the matching policy rows as entities and logs the elapsed milliseconds through
            // ReflectionHelper.WriteSpendTimeWithMethod.
            string sql = string.Format(@"select * from policy where serial='{0}'", SqlText(serial));
            List<policy> rtnEntityList = new List<policy>();
            DataAccessLayer dal = SQL.getDAL();

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

            watch.Start();

            rtnEntityList = dal.getItems<policy>(sql);

            watch.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            return rtnEntityList;
        }

        public List<policy> GetPloicyBySerialForEntity(List<string> Lstserial)
        {
            // Escapes each key and joins them into a quoted IN list, e.g. ["a","b"] gives IN
            // ('a','b'). An empty list gives IN (''), which matches only a policy whose serial is
            // empty.
            string sql = string.Format(@"select * from policy where serial IN ('{0}')", string.Join("','", Lstserial.Select(SqlText)));
            List<policy> rtnEntityList = new List<policy>();
            DataAccessLayer dal = SQL.getDAL();

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

            watch.Start();

            rtnEntityList = dal.getItems<policy>(sql);

            watch.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            return rtnEntityList;
        }



        public DataTable GetUsbDevicesBySerial(string serial) {
            DataAccessLayer dal = SQL.getDAL();
            // The serial argument is a comma-separated key list: escaping runs first and then each
            // comma becomes "','", so "a,b" becomes IN ('a','b'). A null argument throws at
            // Replace. The LEFT JOIN keeps devices that have no matching belbetra row, with
            // computername NULL.
            string sql = string.Format(@"select u.*,s.computername from usb_device u LEFT OUTER JOIN belbetra s on u.belbetra_serial=s.serial where u.serial in ('{0}') order by name;", SqlText(serial).Replace(",", "','"));
            return dal.getTable(sql);
        }

        /// <summary>
        /// 依 serial Key 取得 invdevwhite
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public List<invdevwhite> GetPortableBySerial(string serial) {
            // Uses the same comma-list expansion as GetUsbDevicesBySerial; portable devices
            // without a matching belbetra row are still returned, with no computer name.
            string sql = string.Format(@"SELECT idw.serial,name, invdevdesc, hardwareid, classguid, mfg, memo, s.computername
FROM invdevwhite idw
LEFT JOIN belbetra s ON idw.belbetra_serial = s.serial
                WHERE idw.serial in ('{0}') order by name;", SqlText(serial).Replace(",", "','"));
            return SQL.getDAL().getItems<invdevwhite>(sql);
        }

        public List<water_mark_exception> GetWaterMarkExceptionBySerial(string serial) {
            DataAccessLayer dal = SQL.getDAL();

            // StrToGuidList turns the comma-separated keys into values for the current database
            // type. An empty result becomes '' so that IN () never appears in the SQL.
            List<string> SerialList = DataAccessLayer.StrToGuidList(dal.isMySQL, serial);
            // Selects serial converted back to text and aliased as serial, so the entity's serial
            // property is filled on either database type.
            string ExtSerial = DataAccessLayer.GuidToStr(dal.isMySQL,"serial","serial");

            string strSerialList = (SerialList.Count == 0) ? "''":string.Join(",", SerialList);
            string sql = string.Format(@"SELECT {0},exception_type,process_name,printer_name,printer_model
                FROM water_mark_exception 
                WHERE serial in ({1}) ;", ExtSerial, strSerialList);
            return dal.getItems<water_mark_exception>(sql);
        }

        public List<nic_white_list> GetNicWhiteListBySerial(string serial) {
            DataAccessLayer dal = SQL.getDAL();
            // Called twice with different aliases: the first builds the selected column named
            // serial, and the second builds a bare expression for the WHERE comparison.
            string strSerial = DataAccessLayer.GuidToStr(dal.isMySQL,"nwl.serial","serial");
            string strOrgSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "nwl.serial", "");

            // Each comma in the escaped key list becomes "',N'", so every key is compared as a
            // Unicode literal, e.g. "a,b" becomes IN (N'a',N'b').
            string sql = string.Format(@"SELECT {0},nwl.type,nwl.name,nwl.id,nwl.mac,nwl.description,nwl.belbetra_serial,
      st.computername
                FROM nic_white_list nwl
                LEFT JOIN belbetra st on st.serial=nwl.belbetra_serial
                WHERE {1} in (N'{2}') order by name;", strSerial, strOrgSerial, SqlText(serial).Replace(",", "',N'"));
            return dal.getItems<nic_white_list>(sql);
        }

        /// <summary>
        /// The argument is a comma-separated list of application_key values, expanded into N''
        /// literals in the same way.
        /// </summary>
        public List<application> GetDenyPrintAppListBySerial(string serial) {
            DataAccessLayer dal = SQL.getDAL();
            string sql = string.Format(@"SELECT application_key,application_name,execute_file_name,window_title,description
                FROM application 
                WHERE application_key in (N'{0}');", SqlText(serial).Replace(",", "',N'"));
            return dal.getItems<application>(sql);
        }


        /// <summary>
        /// Lists the non-custom policies that share the given offline flag, treating NULL as 'N'
        /// for both flags, sorted by name, and logs the query time.
        /// </summary>
        public List<policyWithDefault> GetPolicyWithoutCustomizePolicy(string is_offline_policy) {
            string sql = string.Format(@"select policy.* from policy where ISNULL(is_offline_policy,'N')='{0}' and ISNULL(is_customize_policy,'N')='N' order by substring(policy_name, 1, DATALENGTH(policy_name)); "
                  , SqlText(is_offline_policy));

            List<policyWithDefault> rtnEntityList = new List<policyWithDefault>();
            DataAccessLayer dal = SQL.getDAL();

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

            watch.Start();

            rtnEntityList = dal.getItems<policyWithDefault>(sql);

            watch.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            return rtnEntityList;

        }
        /// <summary>
        /// Returns every row flagged as default for that offline flag; nothing in the query limits
        /// the result to one row.
        /// </summary>
        public DataTable GetDefaultPolicyKey_DataTable(string is_offline_policy) {
            DataAccessLayer dal = SQL.getDAL();
            string sql = string.Format(@"SELECT policy.* FROM policy WHERE ISNULL(is_offline_policy,'N')='{0}'
AND ISNULL(is_default,'N')='Y' ; ", SqlText(is_offline_policy));
            return dal.getTable(sql);
        }

        /// <summary>
        /// 取得Default Policy Key[policy_upload_file]
        /// </summary>
        /// <returns></returns>
        public string GetDefaultPolicyKey(string is_offline_policy) {

            // Same default-policy filter as GetDefaultPolicyKey_DataTable, but only the serial is
            // selected.
            string query = string.Format(@"SELECT serial FROM policy WHERE ISNULL(is_offline_policy,'N')='{0}'
AND ISNULL(is_default,'N')='Y' ; ", SqlText(is_offline_policy));

            // The SQL goes through ConnectionManager.TransSQL and then runs through the Entity
            // Framework context rather than the DataAccessLayer; only the first serial is used.
            query = ConnectionManager.TransSQL(query);

            string ret = BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<string>(query).FirstOrDefault();

            // No row, a NULL serial or an empty serial all come back as string.Empty.
            if (!string.IsNullOrEmpty(ret))
            {
                return ret;
            }
            else
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// 取加密檔密碼[PolicyController-GetCopyPolicyforCopy]
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        public string getPolicyFileEncryptPwd(string policy_key, bool bDecode = true) {
            // Returns the stored password from the first row the provider-specific query returns,
            // decrypted when bDecode is true and raw otherwise; returns an empty string when there
            // is no row.
            string ret = string.Empty;
            string sql = string.Empty;
            DataAccessLayer dal = SQL.getDAL();

            sql = SQL.create(dal.ProviderName).getPolicyFileEncryptPwd(policy_key);
            DataTable dt = dal.getTable(sql);
            if(dt.Rows.Count > 0) {
                ret = bDecode ? BelbeTraSystem.Security.Cryptography.VCtomDecrypt(dt.Rows[0]["pwd"].ToString(), "<encryption-key>", false) : dt.Rows[0]["pwd"].ToString();
            }
            return ret;
        }


        #region 建立共用強制政策功能[PolicyController-SetCopyPolicy]
        /// <summary>
        /// Looks up computer, user and organization details only when deny_type is "0", the same
        /// value as POLICY_APPLY_TYPE_COMPUTER, by matching item_key against pclist serials. Any
        /// other type, or a serial that is not found, returns a new belbetraInfo with nothing
        /// copied in. A null deny_type throws.
        /// </summary>
        public belbetraInfo GetBelbetraInfo(List<pclist> lst_tmp_belbetra,string item_key, string deny_type)
        {
            belbetraInfo rtn = new belbetraInfo();
            if (deny_type.Equals("0"))
            {
                var n = lst_tmp_belbetra.Where(i => i.serial.Equals(item_key)).FirstOrDefault();
                if (n != null)
                {
                    rtn.computername = n.computername;
                    rtn.userid = n.userid;
                    rtn.org_name = n.org_name;
                    rtn.org_key = n.organization_key;
                }
            }

            return rtn;
        }

        /// <summary>
        /// Builds the file_encrypt_pwd inserts for a new password. A blank password returns an
        /// empty list; a null one throws at Trim. Otherwise a single entry holding every statement
        /// is returned, and its SQL is empty if no policy's password changed.
        /// </summary>
        public List<DataAccessLayer.ParameterPrepareSql> GetInsertFileEncryptPwdPsql(string teFileEncryptPwd, string LoginUserKey,List<string> Lstpolicy_key,
            List<BelbeTra.BLL.Business.policy_customize_block.ItemKeys> lstItems, List<pclist> lst_tmp_belbetra)
        {
            List<DataAccessLayer.ParameterPrepareSql> items = new List<DataAccessLayer.ParameterPrepareSql>();
            if (teFileEncryptPwd.Trim().Length > 0)
            {
                // The timestamp and the encrypted value are computed once, so every row written in
                // this call shares the same date, time and ciphertext.
                CustomDateTime _BelbeTra_date = BelbeTraSystem.System.DateTime.getCustDateTimeString(BelbeTraSystem.System.DateTime.NowToString());
                StringBuilder sb_file_encrypt_pwd = new StringBuilder();
                string file_encrpyt_pwd = BelbeTraSystem.Security.Cryptography.VCtomEncrypt(teFileEncryptPwd, "<encryption-key>", false);
                policyService policyService = policyService.create();

                DataAccessLayer dal = SQL.getDAL();

                foreach (string p_key in Lstpolicy_key)
                {
                    ///比對舊加密檔
                    ///只有當為新的加密檔才將密碼寫入[file_encrypt_pwd]
                    if (!policyService.getPolicyFileEncryptPwd(p_key, true).Equals(teFileEncryptPwd))
                    {
                        sb_file_encrypt_pwd.AppendFormat(policyService.sql_insert_file_encrypt_pwd_policy
                            , System.Guid.NewGuid().ToString(), SqlText(p_key), file_encrpyt_pwd,
                            _BelbeTra_date.Date, _BelbeTra_date.Time, SqlText(LoginUserKey));

                        //lstItems 是建立共用強制政策的選單
                        if (lstItems.Count > 0)
                        {
                            // Writes one computer-or-user row per selected item; int.Parse throws
                            // if an item's deny_type is not numeric.
                            foreach (var n in lstItems)
                            {
                                var smartObj = GetBelbetraInfo(lst_tmp_belbetra, n.item_key, n.deny_type);
                                //檔案加密密碼一定要新增
                                sb_file_encrypt_pwd.AppendFormat(policyService.sql_insert_file_encrypt_pwd_computer_or_user
                                    , System.Guid.NewGuid().ToString(), SqlText(n.item_key), file_encrpyt_pwd,
                                    _BelbeTra_date.Date, _BelbeTra_date.Time, SqlText(LoginUserKey), int.Parse(n.deny_type)
                                    , SqlText(smartObj.computername), SqlText(smartObj.org_key), SqlText(smartObj.org_name), SqlText(smartObj.userid));
                            }
                        }
                        else
                        {

                            // When no items are supplied, the targets are the policy's existing
                            // policy_apply rows, with a NULL deny_setting_type read as 0 and so
                            // treated as a computer by GetBelbetraInfo.
                            string strA = $@"select item_key, isnull(deny_setting_type,0) AS deny_setting_type1 
from policy_apply where policy_key=N'{SqlText(p_key)}' ";
                            var dt = dal.getTable(strA);
                            foreach (DataRow dr in dt.Rows)
                            {
                                string item_key = dr["item_key"].ToString();
                                string deny_type = dr["deny_setting_type1"].ToString();

                                var smartObj = GetBelbetraInfo(lst_tmp_belbetra, item_key, deny_type);

                                sb_file_encrypt_pwd.AppendFormat(policyService.sql_insert_file_encrypt_pwd_computer_or_user
                                    , System.Guid.NewGuid().ToString(), SqlText(item_key), file_encrpyt_pwd,
                                    _BelbeTra_date.Date, _BelbeTra_date.Time, SqlText(LoginUserKey), deny_type
                                    , SqlText(smartObj.computername), SqlText(smartObj.org_key), SqlText(smartObj.org_name), SqlText(smartObj.userid));
                            }
                        }
                    }
                }

                // All appended statements go into one ParameterPrepareSql so the caller can run
                // them together with its other statements.
                DataAccessLayer.ParameterPrepareSql psql = new DataAccessLayer.ParameterPrepareSql();
                psql.sql = sb_file_encrypt_pwd.ToString();
                items.Add(psql);

            }
            return items;
        }
        #endregion
    }
}
#endregion
