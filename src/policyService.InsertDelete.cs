/*
 * Builds and runs the SQL for policy records and the endpoint machines they apply to. It reads the
 * active machines for the file-encryption-password insert, deletes a set of policies from the
 * policy table and its child tables in one script, checks whether a policy name is already taken,
 * counts policies by serial, and prepares a parameterized insert of a full policy row. Each method
 * gets its own DataAccessLayer from SQL.getDAL(). The insert methods work through
 * ParameterPrepareSql lists, while the delete and the lookups splice quote-escaped text straight
 * into the SQL. Utility.CustomID decides whether some build-specific columns and tables are
 * included.
 */
using System;
using System.Collections.Generic;
using BelbeTra.DAL;
using System.Data;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using BelbeTra.BLL.Business;
using System.Text;
using BelbeTra.Entity;
using System.Linq;
using System.Data.Common;
using BelbeTra.Entity.Pclist;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraLibrary.Commons;
using static BelbeTra.BLL.Business.policy_customize_block;
using BelbeTraLibrary.Enums;

namespace BelbeTra.BLL
{

    public partial class policyService : BaseService
    {
		/// <summary>
		/// 取得所有pc清單
		/// </summary>
		public List<pclist> GetAllBelbetraForProcess()
		{
			// Returns one row per machine whose isdelete is 0 or null and whose recorddisable is
			// 'N' or null. org_name comes from a correlated subquery rather than a join, so a
			// machine whose organization_key has no organization_group row is still listed, with a
			// null org_name.
			string sql = string.Format(@"select serial,computername,userid,organization_key,(select org_name from organization_group
where org_key=belbetra.organization_key) as org_name
from belbetra where isnull(isdelete,0)=0 and isnull(recorddisable,'N')='N';");

			return SQL.getDAL().getItems<pclist>(sql);
		}

		/// <summary>
		/// Writes the file-encryption password for the given policy keys. The active-machine list
		/// is read first because GetInsertFileEncryptPwdPsql takes it as input along with the
		/// password, the acting user key and the policy keys.
		/// </summary>
		public Result insert_file_encrypt_pwd(string teFileEncryptPwd,string LoginUserKey,List<string> Lstpolicy_key)
        {
            Result result = new Result();
            result.Error = false;

            DataAccessLayer dal = SQL.getDAL();
			// The machine list is read once per call, before any statement is built, so it
			// reflects the table at this moment.
			List<pclist> lBelbetras = this.GetAllBelbetraForProcess();
			List<DataAccessLayer.ParameterPrepareSql> ps = new List<DataAccessLayer.ParameterPrepareSql>();
            // An empty ItemKeys list is passed, so no item keys are supplied to the statement
            // builder.
            ps = GetInsertFileEncryptPwdPsql(teFileEncryptPwd, LoginUserKey, Lstpolicy_key, new List<ItemKeys>(), lBelbetras);
            // The whole prepared batch is run in one ExecuteNoneQuery call, and the Result it
            // returns goes back to the caller as is.
            result = dal.ExecuteNoneQuery(ps, true, false);

            return result;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal. Callers
        /// still supply the surrounding quotes themselves.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Example: B'1 becomes B''1, which a quoted literal reads back as B'1. A null input
            // stays null, and string.Format and string.Join then render it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 刪除策略檔
        /// </summary>
        /// <param name="serials"></param>
        /// <returns></returns>
        public Result delete_policy(List<string> serials)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();

            StringBuilder strSql = new StringBuilder();
            // Each serial is escaped and the serials are joined with ',' so that, inside the
            // quotes in the template, they form a list of literals. For serials A and B'1, {0}
            // becomes A','B''1 and every clause reads in ('A','B''1'). The same list filters
            // policy by serial and twelve child tables by policy_key.
            strSql.AppendFormat(@"
delete from policy where serial in ('{0}');
delete from policy_apply where policy_key in ('{0}');
delete from policy_deny_app where policy_key in ('{0}');
delete from policy_screencapture_app where policy_key in ('{0}');
delete from policy_url where policy_key in ('{0}');
delete from policy_usb_devices where policy_key in ('{0}');
delete from policy_audit_files_detail where policy_key in ('{0}');
delete from policy_gateway where policy_key in ('{0}'); 
delete from policy_ssid where policy_key in ('{0}');
delete from policy_portable_devices where policy_key in ('{0}');
delete from policy_deny_im_transfer where policy_key in ('{0}');
delete from policy_firewall_rules where policy_key in ('{0}');
delete from policy_web_upload_whitelist where policy_key in ('{0}');
", string.Join("','", serials.Select(s => EscapeSql(s))));
            // The watermark and upload-backup tables are filtered through StrToGuidList instead,
            // which is given dal.isMySQL, so the key format depends on the provider. The joined
            // values go into in (...) with no quotes added here, so each entry has to already be a
            // complete SQL literal.
            List<string> policy_key_category_guid = DataAccessLayer.StrToGuidList(dal.isMySQL, serials);
            // Plain commas are used here, unlike the ',' joiner above, because the quoting comes
            // from StrToGuidList.
            string policy_key = string.Join(",", policy_key_category_guid);
            // These four deletes are appended to the same StringBuilder, so they run in the same
            // script as the thirteen above.
            strSql.AppendFormat("delete from policy_src_watermark where policy_key in ({0});", policy_key);
            strSql.AppendFormat("delete from policy_src_watermark_app where policy_key in ({0});", policy_key);
            strSql.AppendFormat("delete from policy_web_upload_backup where policy_key in ({0});", policy_key);
            strSql.AppendFormat("delete from policy_web_upload_backup_whitelist where policy_key in ({0});", policy_key);
            
            // policy_vpn rows are only deleted for the WelvoVel build; other builds never touch
            // that table here.
            if (Utility.CustomID == CustomID.WelvoVel)
            {
                // This statement reuses the same GUID-formatted key list as the watermark and
                // backup deletes.
                strSql.AppendFormat("delete from policy_vpn where policy_key in ({0});", policy_key);
            }
            // The finished script holds thirteen quoted-list deletes plus four GUID-list deletes,
            // or five in the build that includes policy_vpn. It is sent as one string in a single
            // ExecuteNoneQuery call. Every statement filters directly on the given serials rather
            // than on rows removed earlier, so the order of the deletes does not change what each
            // one removes.
            result = dal.ExecuteNoneQuery(strSql.ToString(), true, true);


            return result;
        }



        /// <summary>
        /// Returns true when a policy with this name and the same offline flag already exists. With
        /// an empty serial, every policy with that name counts. With a serial, that row is
        /// excluded, so a policy being re-saved is not reported as clashing with itself.
        /// </summary>
        public bool isPolicyNameExist(string policyName, string serial, string is_offline_policy)
        {
            bool isExist = false;
            string strSql = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            // Only string.Empty takes the first branch. A null serial goes to the else branch,
            // where EscapeSql(null) is rendered as an empty string, giving serial<>N''.
            if (serial == string.Empty)
            {
                // DATALENGTH counts bytes, which for policy_name is never less than its character
                // count, so the substring keeps the whole name and the comparison is against the
                // full value. isnull(is_offline_policy,'N') treats rows with a null flag as 'N',
                // so passing "N" also matches them.
                strSql = string.Format(@"select policy.* from policy where substring(policy_name, 1, DATALENGTH(policy_name))=N'{0}'
and isnull(is_offline_policy,'N')='{1}'", policyName.ToDBValue(), EscapeSql(is_offline_policy));
            }
            else
            {
                // Same query as above plus serial<>N'{1}', which excludes the policy whose serial
                // was passed in.
                strSql = string.Format(@"select policy.* from policy where substring(policy_name, 1, DATALENGTH(policy_name))=N'{0}' and serial<>N'{1}' 
and isnull(is_offline_policy,'N')='{2}' ", policyName.ToDBValue(), EscapeSql(serial), EscapeSql(is_offline_policy));
            }

            // Only the row count of the returned table is read. Any matching row at all makes the
            // name count as taken.
            if (dal.getTable(strSql).Rows.Count > 0)
            {
                isExist = true;
            }
            return isExist;
        }

        /// <summary>
        /// Produces one history entry: the local time in yyyy/MM/dd HH:mm:ss, in square brackets,
        /// then a space, the user ID, a space and CR LF. GetInsertPSQL stores it as the first entry
        /// of a new policy's modify_history.
        /// </summary>
        public static string GetPolicyModifyHistory(string sUserID)
        {
            // InvariantInfo keeps the '/' and ':' separators fixed. Without it, a custom format
            // would use the server culture's date and time separators in their place.
            return string.Format("[{0}] {1} \r\n", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), sUserID)
               ;
        }

        /// <summary>
        /// 得到策略
        /// </summary>
        private int GetPolicyCount(string serial)
        {
            // Returns the number of policy rows with the given serial. It returns 0 when the query
            // returns no rows or when anything inside the try block throws.
            int recordCount = 0;

            string strSql = string.Empty;
            DataAccessLayer dal = SQL.getDAL();

            // Only the two provider names below produce a query. For any other ProviderName,
            // strSql stays empty and that empty string is what runs.
            switch (dal.ProviderName)
            {
                case "System.Data.SqlClient":
                    {
                        // COUNT(*) already yields exactly one row, so TOP 1 here and limit 0,1
                        // below do not change the number returned.
                        strSql = " select TOP 1 COUNT(*) from policy where serial = '" + EscapeSql(serial) + "' ";
                    }
                    break;

                case "MySql.Data.MySqlClient":
                    {
                        // This is the MySQL form of the same count, with limit in place of TOP.
                        strSql = " select COUNT(*) from policy where serial = '" + EscapeSql(serial) + "' limit 0,1 ";
                    }
                    break;
            }

            // Any exception, whether the query fails or the value does not parse, is caught and
            // leaves recordCount at 0.
            try
            {
                DataTable dt = dal.getTable(strSql);

                if (dt.Rows.Count > 0)
                {
                    // The count is read through ToString and int.Parse rather than a cast. SQL
                    // Server returns COUNT as int and MySQL returns it as BIGINT, and going
                    // through the string handles both.
                    recordCount = int.Parse(dt.Rows[0][0].ToString());
                }
            }
            catch (Exception)
            {
            }

            return recordCount;
        }



        /// <summary>
        /// Builds the insert for one complete policy row but does not run it. The statement is
        /// returned inside a list so it can be executed through the same ExecuteNoneQuery(list,
        /// ...) path that insert_file_encrypt_pwd uses.
        /// </summary>
        public List<DataAccessLayer.ParameterPrepareSql> GetInsertPSQL(Entity.Model.policy p)
        {
            List<DataAccessLayer.ParameterPrepareSql> lst = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer dal = SQL.getDAL();
            // modify_history is not taken from p. A new row starts with a single stamp for the
            // current userID.
            string modify_history = GetPolicyModifyHistory(userID);
            string deny_print_to_software_column = string.Empty;
            string deny_print_to_software_value = string.Empty;
            // deny_print_to_software is only written for the ZalteTia build. The column name and
            // its placeholder are spliced into {0} and {1} together, so both lists stay the same
            // length.
            if (Utility.CustomID == CustomID.ZalteTia)
            {
                deny_print_to_software_column = ",deny_print_to_software";
                deny_print_to_software_value = ",@deny_print_to_software";
            }
            StringBuilder strSql = new StringBuilder();

            // Columns and placeholders are matched by position. Adding a column therefore needs
            // the column name in the first list, its @ placeholder at the same position in values,
            // and a CreateParameter entry below. {0} and {1} are the only format holes, so any
            // literal brace added to this SQL would have to be doubled for AppendFormat. In the
            // build that sets them, the tails read wifi_location_control ,deny_print_to_software
            // and @wifi_location_control ,@deny_print_to_software; in other builds both are empty.
            strSql.AppendFormat(@"insert into policy (serial,policy_name,memo,deny_cd,deny_floppy,deny_external
,deny_network_hd,deny_cd_attribute,deny_floppy_attribute,deny_external_attribute,deny_network_hd_attribute
,deny_communicate_com,deny_communicate_lpt,deny_communicate_ultrared_rays,deny_communicate_usb,deny_ommunicate_blue_tooth
,deny_communicate_ms_activesync,storage_allow_time,storage_deny_mode,deny_usb_devices,software_deny_mode
,software_allow_time,url_key,url_allow_time,url_deny_mode,enable_files_audit,audit_action_add
,audit_action_delete,audit_action_modify,audit_action_rename,enable_data_backup,save_file_path,enable_capture
,capture_range_time,capture_time,capture_type,capture_max_save_space,capture_space_type,captuer_application_key
,is_default,account,password,domain_name,deny_modem,deny_wirless,deny_external_nic,enable_energy_saving
,enable_screen_saving,screen_saving_idle_time,enable_power_saving,power_saving_mode,power_saving_idle_time
,enable_alart_message,alart_message_left_time,audit_setting_app_usage,audit_setting_url,audit_setting_printer
,audit_setting_im,deny_msn_transfer,enable_file_encrypt,file_encrypt_expire,file_encrypt_days,apply_by,item_key
,is_customize_policy,enable_device_deny,enable_appdeny,enable_urldeny,enable_prtscr_deny,url_key_always_deny
,deny_upload_file,deny_camera,deny_portable_device,water_print_enable,water_print_txtrule,water_print_position
,water_mark_alpha,is_offline_policy,is_storagedeny_hddlow,storagedeny_hddlow_size
,storagedeny_hddlow_type,is_auditlog_hddlow,auditlog_hddlow_size,auditlog_hddlow_type,is_gateway_enable,gateways
,enable_network_flow,enable_recently,water_mark_fontname,water_mark_fonsize,skype_deny_screen_share
,capture_image_quality,enable_green_software,netshare_deny, ssid_key, 
deny_communicate_com_limited, deny_camera_limited, deny_wirless_limited, deny_communicate_ultrared_rays_limited, deny_portable_device_limited,
deny_modem_limited, deny_communicate_usb_limited, deny_ommunicate_blue_tooth_limited, deny_external_nic_limited, deny_communicate_lpt_limited,
deny_cd_limited, deny_floppy_limited, deny_external_limited, deny_network_hd_limited,
limited_start_time, limited_end_time, whitelist_key, deny_upload_file_whitelist, deny_msn_transfer_mode,is_firewall_enable
,deny_line_screen_capture,enable_violation_app,enable_violation_url,enable_violation_usb,enable_violation_portable,modify_history
,deny_qq_screen_capture,deny_wechat_screen_capture,qq_deny_screen_share,wifi_location_control {0}
) values (@serial,@policy_name,@memo,@deny_cd,@deny_floppy,@deny_external
,@deny_network_hd,@deny_cd_attribute,@deny_floppy_attribute,@deny_external_attribute,@deny_network_hd_attribute
,@deny_communicate_com,@deny_communicate_lpt,@deny_communicate_ultrared_rays,@deny_communicate_usb,@deny_ommunicate_blue_tooth
,@deny_communicate_ms_activesync,@storage_allow_time,@storage_deny_mode,@deny_usb_devices,@software_deny_mode
,@software_allow_time,@url_key,@url_allow_time,@url_deny_mode,@enable_files_audit,@audit_action_add
,@audit_action_delete,@audit_action_modify,@audit_action_rename,@enable_data_backup,@save_file_path,@enable_capture
,@capture_range_time,@capture_time,@capture_type,@capture_max_save_space,@capture_space_type,@captuer_application_key
,@is_default,@account,@password,@domain_name,@deny_modem,@deny_wirless,@deny_external_nic,@enable_energy_saving
,@enable_screen_saving,@screen_saving_idle_time,@enable_power_saving,@power_saving_mode,@power_saving_idle_time
,@enable_alart_message,@alart_message_left_time,@audit_setting_app_usage,@audit_setting_url,@audit_setting_printer
,@audit_setting_im,@deny_msn_transfer,@enable_file_encrypt,@file_encrypt_expire,@file_encrypt_days,@apply_by,@item_key
,@is_customize_policy,@enable_device_deny,@enable_appdeny,@enable_urldeny,@enable_prtscr_deny,@url_key_always_deny
,@deny_upload_file,@deny_camera,@deny_portable_device,@water_print_enable,@water_print_txtrule,@water_print_position
,@water_mark_alpha,@is_offline_policy,@is_storagedeny_hddlow,@storagedeny_hddlow_size
,@storagedeny_hddlow_type,@is_auditlog_hddlow,@auditlog_hddlow_size,@auditlog_hddlow_type,@is_gateway_enable,@gateways
,@enable_network_flow,@enable_recently,@water_mark_fontname,@water_mark_fonsize,@skype_deny_screen_share
,@capture_image_quality,@enable_green_software,@netshare_deny,@ssid_key
,@deny_communicate_com_limited,@deny_camera_limited,@deny_wirless_limited,@deny_communicate_ultrared_rays_limited,@deny_portable_device_limited
,@deny_modem_limited,@deny_communicate_usb_limited,@deny_ommunicate_blue_tooth_limited,@deny_external_nic_limited,@deny_communicate_lpt_limited
,@deny_cd_limited,@deny_floppy_limited,@deny_external_limited,@deny_network_hd_limited
,@limited_start_time,@limited_end_time, @whitelist_key, @deny_upload_file_whitelist,@deny_msn_transfer_mode, @is_firewall_enable
, @deny_line_screen_capture, @enable_violation_app, @enable_violation_url,@enable_violation_usb, @enable_violation_portable, @modify_history
, @deny_qq_screen_capture,@deny_wechat_screen_capture,@qq_deny_screen_share,@wifi_location_control {1}
);", deny_print_to_software_column, deny_print_to_software_value);

            #region 傳入參數

            // A ParameterPrepareSql carries the SQL text plus ParametersWithAll, a list of
            // parameter lists. Only one inner list is supplied, for the single policy row.
            DataAccessLayer.ParameterPrepareSql pStep1 = new DataAccessLayer.ParameterPrepareSql();
            pStep1.sql = strSql.ToString();
            pStep1.ParametersWithAll = new List<List<DbParameter>>() {
                    new List<DbParameter>()                    
                        {
                    // Most values use the CreateParameter overload without a type. The mode, time,
                    // size and count fields are created with DbType.Int32 and size 4, which sets
                    // their type explicitly.
                    dal.CreateParameter("@serial", p.serial),
                    dal.CreateParameter("@policy_name", p.policy_name),
                    dal.CreateParameter("@memo", p.memo),
                    dal.CreateParameter("@deny_cd", p.deny_cd),
                    dal.CreateParameter("@deny_floppy", p.deny_floppy),
                    dal.CreateParameter("@deny_external", p.deny_external),
                    dal.CreateParameter("@deny_network_hd", p.deny_network_hd),
                    dal.CreateParameter("@deny_cd_attribute", p.deny_cd_attribute),
                    dal.CreateParameter("@deny_floppy_attribute", p.deny_floppy_attribute),
                    dal.CreateParameter("@deny_external_attribute", p.deny_external_attribute),
                    dal.CreateParameter("@deny_network_hd_attribute", p.deny_network_hd_attribute),
                    dal.CreateParameter("@deny_communicate_com", p.deny_communicate_com),
                    dal.CreateParameter("@deny_communicate_lpt", p.deny_communicate_lpt),
                    dal.CreateParameter("@deny_communicate_ultrared_rays", p.deny_communicate_ultrared_rays),
                    dal.CreateParameter("@deny_communicate_usb", p.deny_communicate_usb),
                    dal.CreateParameter("@deny_ommunicate_blue_tooth", p.deny_ommunicate_blue_tooth),
                    dal.CreateParameter("@deny_communicate_ms_activesync", p.deny_communicate_ms_activesync),
                    dal.CreateParameter("@storage_allow_time", p.storage_allow_time),
                    dal.CreateParameter("@storage_deny_mode", DbType.Int32, 4, p.storage_deny_mode),
                    dal.CreateParameter("@deny_usb_devices", p.deny_usb_devices),
                    dal.CreateParameter("@software_deny_mode", DbType.Int32, 4, p.software_deny_mode),
                    dal.CreateParameter("@software_allow_time", p.software_allow_time),
                    dal.CreateParameter("@url_key", p.url_key),
                    dal.CreateParameter("@url_allow_time", p.url_allow_time),
                    dal.CreateParameter("@url_deny_mode", DbType.Int32, 4, p.url_deny_mode),
                    dal.CreateParameter("@enable_files_audit", p.enable_files_audit),
                    dal.CreateParameter("@audit_action_add", p.audit_action_add),
                    dal.CreateParameter("@audit_action_delete", p.audit_action_delete),
                    dal.CreateParameter("@audit_action_modify", p.audit_action_modify),
                    dal.CreateParameter("@audit_action_rename", p.audit_action_rename),
                    dal.CreateParameter("@enable_data_backup", p.enable_data_backup),
                    dal.CreateParameter("@save_file_path", p.save_file_path),
                    dal.CreateParameter("@enable_capture", p.enable_capture),
                    dal.CreateParameter("@capture_range_time", DbType.Int32, 4, p.capture_range_time),
                    dal.CreateParameter("@capture_time", DbType.Int32, 4, p.capture_time),
                    dal.CreateParameter("@capture_type", DbType.Int32, 4, p.capture_type),
                    dal.CreateParameter("@capture_max_save_space", DbType.Int32, 4, p.capture_max_save_space),
                    dal.CreateParameter("@capture_space_type", DbType.Int32, 4, p.capture_space_type),
                    dal.CreateParameter("@captuer_application_key", p.captuer_application_key),
                    dal.CreateParameter("@is_default", p.is_default),
                    dal.CreateParameter("@account", p.account),
                    dal.CreateParameter("@password", p.password),
                    dal.CreateParameter("@domain_name", p.domain_name),
                    dal.CreateParameter("@deny_modem", p.deny_modem),
                    dal.CreateParameter("@deny_wirless", p.deny_wirless),
                    dal.CreateParameter("@deny_external_nic", p.deny_external_nic),
                    dal.CreateParameter("@enable_energy_saving", p.enable_energy_saving),
                    dal.CreateParameter("@enable_screen_saving", p.enable_screen_saving),
                    dal.CreateParameter("@screen_saving_idle_time", DbType.Int32, 4, p.screen_saving_idle_time),
                    dal.CreateParameter("@enable_power_saving", p.enable_power_saving),
                    dal.CreateParameter("@power_saving_mode", p.power_saving_mode),
                    dal.CreateParameter("@power_saving_idle_time", DbType.Int32, 4, p.power_saving_idle_time),
                    dal.CreateParameter("@enable_alart_message", p.enable_alart_message),
                    dal.CreateParameter("@alart_message_left_time", DbType.Int32, 4, p.alart_message_left_time),
                    dal.CreateParameter("@audit_setting_app_usage", p.audit_setting_app_usage),
                    dal.CreateParameter("@audit_setting_url", p.audit_setting_url),
                    dal.CreateParameter("@audit_setting_printer", p.audit_setting_printer),
                    dal.CreateParameter("@audit_setting_im", p.audit_setting_im),
                    dal.CreateParameter("@deny_msn_transfer", p.deny_msn_transfer),
                    dal.CreateParameter("@enable_file_encrypt", p.enable_file_encrypt),
                    dal.CreateParameter("@file_encrypt_expire", p.file_encrypt_expire),
                    dal.CreateParameter("@file_encrypt_days", DbType.Int32, 4, p.file_encrypt_days),
                    dal.CreateParameter("@apply_by", DbType.Int32, 4, p.apply_by),
                    dal.CreateParameter("@item_key", p.item_key),
                    dal.CreateParameter("@is_customize_policy", p.is_customize_policy),
                    dal.CreateParameter("@enable_device_deny", p.enable_device_deny),
                    dal.CreateParameter("@enable_appdeny", p.enable_appdeny),
                    dal.CreateParameter("@enable_urldeny", p.enable_urldeny),
                    dal.CreateParameter("@enable_prtscr_deny", p.enable_prtscr_deny),
                    dal.CreateParameter("@url_key_always_deny", p.url_key_always_deny),
                    dal.CreateParameter("@deny_upload_file", p.deny_upload_file),
                    dal.CreateParameter("@deny_camera", p.deny_camera),
                    dal.CreateParameter("@deny_portable_device", p.deny_portable_device),
                    dal.CreateParameter("@water_print_enable", p.water_print_enable),
                    dal.CreateParameter("@water_print_txtrule", p.water_print_txtrule),
                    dal.CreateParameter("@water_print_position", p.water_print_position),
                    dal.CreateParameter("@water_mark_alpha", p.water_mark_alpha),

					dal.CreateParameter("@is_offline_policy", p.is_offline_policy),
                    dal.CreateParameter("@is_storagedeny_hddlow", p.is_storagedeny_hddlow),
                    dal.CreateParameter("@storagedeny_hddlow_size", DbType.Int32, 4, p.storagedeny_hddlow_size),
                    dal.CreateParameter("@storagedeny_hddlow_type", DbType.Int32, 4, p.storagedeny_hddlow_type),
                    dal.CreateParameter("@is_auditlog_hddlow", p.is_auditlog_hddlow),
                    dal.CreateParameter("@auditlog_hddlow_size", DbType.Int32, 4, p.auditlog_hddlow_size),
                    dal.CreateParameter("@auditlog_hddlow_type", DbType.Int32, 4, p.auditlog_hddlow_type),
                    dal.CreateParameter("@is_gateway_enable", p.is_gateway_enable),
                    dal.CreateParameter("@gateways", p.gateways),
                    dal.CreateParameter("@enable_network_flow", p.enable_network_flow),
                    dal.CreateParameter("@enable_recently", p.enable_recently),
                    dal.CreateParameter("@water_mark_fontname", p.water_mark_fontname),
                    dal.CreateParameter("@water_mark_fonsize", DbType.Int32, 4, p.water_mark_fonsize),
                    dal.CreateParameter("@skype_deny_screen_share", p.skype_deny_screen_share),
                    dal.CreateParameter("@capture_image_quality", DbType.Int32, 4, p.capture_image_quality),
                    dal.CreateParameter("@enable_green_software", p.enable_green_software),
                    dal.CreateParameter("@netshare_deny", p.netshare_deny),
                    dal.CreateParameter("@ssid_key", p.ssid_key),

                    dal.CreateParameter("@deny_communicate_com_limited", p.deny_communicate_com_limited),
                    dal.CreateParameter("@deny_camera_limited", p.deny_camera_limited),
                    dal.CreateParameter("@deny_wirless_limited", p.deny_wirless_limited),
                    dal.CreateParameter("@deny_communicate_ultrared_rays_limited", p.deny_communicate_ultrared_rays_limited),
                    dal.CreateParameter("@deny_portable_device_limited", p.deny_portable_device_limited),
                    dal.CreateParameter("@deny_modem_limited", p.deny_modem_limited),
                    dal.CreateParameter("@deny_communicate_usb_limited", p.deny_communicate_usb_limited),
                    dal.CreateParameter("@deny_ommunicate_blue_tooth_limited", p.deny_ommunicate_blue_tooth_limited),
                    dal.CreateParameter("@deny_external_nic_limited", p.deny_external_nic_limited),
                    dal.CreateParameter("@deny_communicate_lpt_limited", p.deny_communicate_lpt_limited),
                    dal.CreateParameter("@deny_cd_limited", p.deny_cd_limited),
                    dal.CreateParameter("@deny_floppy_limited", p.deny_floppy_limited),
                    dal.CreateParameter("@deny_external_limited", p.deny_external_limited),
                    dal.CreateParameter("@deny_network_hd_limited", p.deny_network_hd_limited),
                    dal.CreateParameter("@limited_start_time", p.limited_start_time),
                    dal.CreateParameter("@limited_end_time", p.limited_end_time),
                    dal.CreateParameter("@whitelist_key", p.whitelist_key),
                    dal.CreateParameter("@deny_upload_file_whitelist", p.deny_upload_file_whitelist),
                    dal.CreateParameter("@deny_msn_transfer_mode", p.deny_msn_transfer_mode),
                    dal.CreateParameter("@is_firewall_enable", p.is_firewall_enable),
                    dal.CreateParameter("@deny_line_screen_capture", p.deny_line_screen_capture),
                    dal.CreateParameter("@enable_violation_app", p.enable_violation_app),
                    dal.CreateParameter("@enable_violation_url", p.enable_violation_url),
                    dal.CreateParameter("@enable_violation_usb", p.enable_violation_usb),
                    dal.CreateParameter("@enable_violation_portable", p.enable_violation_portable),
                    dal.CreateParameter("@modify_history", modify_history),
                    dal.CreateParameter("@deny_qq_screen_capture", p.deny_qq_screen_capture),
                    dal.CreateParameter("@deny_wechat_screen_capture", p.deny_wechat_screen_capture),
                    dal.CreateParameter("@qq_deny_screen_share", p.qq_deny_screen_share),
                    dal.CreateParameter("@deny_print_to_software", p.deny_print_to_software),
                    dal.CreateParameter("@wifi_location_control", p.wifi_location_control)
            }
            };
            #endregion 傳入參數

            // The list always holds exactly this one step.
            lst.Add(pStep1);
            return lst;
        }


    }
}
