/*
 * Builds the SQL that saves a policy row and its watermark and web-upload-backup settings, and
 * also the SQL that removes customized policies and rewrites watermark exception links. Each
 * statement goes into a ParameterPrepareSql, and the methods here only collect them into lists for
 * a caller to run in order. Some methods read the database while building: GetInsertUpdatePSql
 * checks whether the serial and the child rows already exist, and uses that to choose insert or
 * update. Statement order in a returned list matters: the policy write comes first, then child
 * rows, then the reset of other default policies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static BelbeTraSystem.Data.DataAccessLayer;
using BelbeTraSystem.Data;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTra.DAL;
using System.Data;
using BelbeTra.Entity.Model;


namespace BelbeTra.BLL
{
    public partial class policyService : BaseService
    {
        public List<ParameterPrepareSql> GetUpdatePSQL(policy p)
        {
            List<ParameterPrepareSql> lps = new List<ParameterPrepareSql>();
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sb = new StringBuilder();
            // Stays empty unless CustomID matches below, so the {0} slot at the end of the SET
            // list then adds nothing.
            string deny_print_to_software = string.Empty;
            // Only this custom build adds deny_print_to_software to the SET list; the
            // @deny_print_to_software parameter is created further down in either case.
            if (BelbeTraLibrary.Commons.Utility.CustomID == BelbeTraLibrary.Enums.CustomID.CHENGXUYUAN)
            {
                deny_print_to_software = ",deny_print_to_software=@deny_print_to_software";
            }
            // The text returned for the current userID is later joined in front of
            // p.modify_history when @modify_history is bound, so the new text comes before the
            // existing history.
            string sqlcmd = GetPolicyModifyHistory(userID);
            // AppendFormat treats braces as format items; {0} is the only placeholder here, so any
            // literal brace added to this SQL must be doubled or formatting throws
            // FormatException. A new column needs both a SET entry here and a parameter of the
            // same name below.
            sb.AppendFormat(@"
UPDATE policy
   SET policy_name =@policy_name,memo=@memo,deny_cd=@deny_cd,deny_floppy=@deny_floppy,deny_external=@deny_external
,deny_network_hd=@deny_network_hd,deny_cd_attribute=@deny_cd_attribute,deny_floppy_attribute=@deny_floppy_attribute
,deny_external_attribute=@deny_external_attribute,deny_network_hd_attribute=@deny_network_hd_attribute
,deny_communicate_com=@deny_communicate_com,deny_communicate_lpt=@deny_communicate_lpt,deny_communicate_ultrared_rays=@deny_communicate_ultrared_rays
,deny_communicate_usb=@deny_communicate_usb,deny_ommunicate_blue_tooth=@deny_ommunicate_blue_tooth
,deny_communicate_ms_activesync=@deny_communicate_ms_activesync,storage_allow_time=@storage_allow_time,storage_deny_mode=@storage_deny_mode
,deny_usb_devices=@deny_usb_devices,software_deny_mode=@software_deny_mode,software_allow_time=@software_allow_time
,url_key=@url_key,url_allow_time=@url_allow_time,url_deny_mode=@url_deny_mode,enable_files_audit=@enable_files_audit,audit_action_add=@audit_action_add
,audit_action_delete=@audit_action_delete,audit_action_modify=@audit_action_modify,audit_action_rename=@audit_action_rename
,enable_data_backup=@enable_data_backup,save_file_path=@save_file_path,enable_capture=@enable_capture,capture_range_time=@capture_range_time
,capture_time=@capture_time,capture_type=@capture_type,capture_max_save_space=@capture_max_save_space,capture_space_type=@capture_space_type
,captuer_application_key=@captuer_application_key,is_default=@is_default,account=@account,password=@password,domain_name=@domain_name
,deny_modem=@deny_modem,deny_wirless=@deny_wirless,deny_external_nic=@deny_external_nic,enable_energy_saving=@enable_energy_saving
,enable_screen_saving=@enable_screen_saving,screen_saving_idle_time=@screen_saving_idle_time,enable_power_saving=@enable_power_saving
,power_saving_mode=@power_saving_mode,power_saving_idle_time=@power_saving_idle_time,enable_alart_message=@enable_alart_message
,alart_message_left_time=@alart_message_left_time,audit_setting_app_usage=@audit_setting_app_usage,audit_setting_url=@audit_setting_url
,audit_setting_printer=@audit_setting_printer,audit_setting_im=@audit_setting_im,deny_msn_transfer=@deny_msn_transfer,enable_file_encrypt=@enable_file_encrypt
,file_encrypt_expire=@file_encrypt_expire,file_encrypt_days=@file_encrypt_days,apply_by=@apply_by,item_key=@item_key
,is_customize_policy=@is_customize_policy,enable_device_deny=@enable_device_deny,enable_appdeny=@enable_appdeny,enable_urldeny=@enable_urldeny
,enable_prtscr_deny=@enable_prtscr_deny,url_key_always_deny=@url_key_always_deny,deny_upload_file=@deny_upload_file,deny_camera=@deny_camera
,deny_portable_device=@deny_portable_device,water_print_enable=@water_print_enable,water_print_txtrule=@water_print_txtrule
,water_print_position=@water_print_position,water_mark_alpha=@water_mark_alpha,is_offline_policy=@is_offline_policy
,is_storagedeny_hddlow=@is_storagedeny_hddlow,storagedeny_hddlow_size=@storagedeny_hddlow_size
,storagedeny_hddlow_type=@storagedeny_hddlow_type,is_auditlog_hddlow=@is_auditlog_hddlow,auditlog_hddlow_size=@auditlog_hddlow_size
,auditlog_hddlow_type=@auditlog_hddlow_type,is_gateway_enable=@is_gateway_enable,gateways=@gateways
,enable_network_flow=@enable_network_flow,enable_recently=@enable_recently,water_mark_fontname=@water_mark_fontname,water_mark_fonsize=@water_mark_fonsize
,skype_deny_screen_share=@skype_deny_screen_share,capture_image_quality=@capture_image_quality,enable_green_software=@enable_green_software
,netshare_deny=@netshare_deny, ssid_key=@ssid_key, deny_communicate_com_limited=@deny_communicate_com_limited, deny_camera_limited=@deny_camera_limited
,deny_wirless_limited=@deny_wirless_limited, deny_communicate_ultrared_rays_limited=@deny_communicate_ultrared_rays_limited
,deny_portable_device_limited=@deny_portable_device_limited,deny_modem_limited=@deny_modem_limited, deny_communicate_usb_limited=@deny_communicate_usb_limited
,deny_ommunicate_blue_tooth_limited=@deny_ommunicate_blue_tooth_limited, deny_external_nic_limited=@deny_external_nic_limited
,deny_communicate_lpt_limited=@deny_communicate_lpt_limited,deny_cd_limited=@deny_cd_limited, deny_floppy_limited=@deny_floppy_limited
,deny_external_limited=@deny_external_limited, deny_network_hd_limited=@deny_network_hd_limited,limited_start_time=@limited_start_time
,limited_end_time=@limited_end_time,whitelist_key=@whitelist_key, deny_upload_file_whitelist=@deny_upload_file_whitelist
, deny_msn_transfer_mode=@deny_msn_transfer_mode,is_firewall_enable=@is_firewall_enable,deny_line_screen_capture=@deny_line_screen_capture
,enable_violation_app=@enable_violation_app,enable_violation_url=@enable_violation_url,enable_violation_usb=@enable_violation_usb
,enable_violation_portable=@enable_violation_portable,modify_history= @modify_history,deny_qq_screen_capture=@deny_qq_screen_capture
,deny_wechat_screen_capture=@deny_wechat_screen_capture,qq_deny_screen_share=@qq_deny_screen_share,wifi_location_control=@wifi_location_control {0}
WHERE serial=@serial;

", deny_print_to_software);

            // ParametersWithAll is a list of parameter lists; this statement supplies one inner
            // list holding every value it needs.
            ParameterPrepareSql sql = new ParameterPrepareSql();
            sql.sql = sb.ToString();
            sql.ParametersWithAll = new List<List<DbParameter>>()
            {
                new List<DbParameter>() { 
                    // Names must match the @placeholders in the SQL text exactly. Integer columns
                    // are created with DbType.Int32 and size 4; the rest use the overload that
                    // takes only a name and a value.
                    dal.CreateParameter("@serial",p.serial),
                    dal.CreateParameter("@policy_name",p.policy_name),
                    dal.CreateParameter("@memo",p.memo),
                    dal.CreateParameter("@deny_cd",p.deny_cd),
                    dal.CreateParameter("@deny_floppy",p.deny_floppy),
                    dal.CreateParameter("@deny_external",p.deny_external),
                    dal.CreateParameter("@deny_network_hd",p.deny_network_hd),
                    dal.CreateParameter("@deny_cd_attribute",p.deny_cd_attribute),
                    dal.CreateParameter("@deny_floppy_attribute",p.deny_floppy_attribute),
                    dal.CreateParameter("@deny_external_attribute",p.deny_external_attribute),
                    dal.CreateParameter("@deny_network_hd_attribute",p.deny_network_hd_attribute),
                    dal.CreateParameter("@deny_communicate_com",p.deny_communicate_com),
                    dal.CreateParameter("@deny_communicate_lpt",p.deny_communicate_lpt),
                    dal.CreateParameter("@deny_communicate_ultrared_rays",p.deny_communicate_ultrared_rays),
                    dal.CreateParameter("@deny_communicate_usb",p.deny_communicate_usb),
                    dal.CreateParameter("@deny_ommunicate_blue_tooth",p.deny_ommunicate_blue_tooth),
                    dal.CreateParameter("@deny_communicate_ms_activesync",p.deny_communicate_ms_activesync),
                    dal.CreateParameter("@storage_allow_time",p.storage_allow_time),
                    dal.CreateParameter("@storage_deny_mode",DbType.Int32,4,p.storage_deny_mode),
                    dal.CreateParameter("@deny_usb_devices",p.deny_usb_devices),
                    dal.CreateParameter("@software_deny_mode",DbType.Int32,4,p.software_deny_mode),
                    dal.CreateParameter("@software_allow_time",p.software_allow_time),
                    dal.CreateParameter("@url_key",p.url_key),
                    dal.CreateParameter("@url_allow_time",p.url_allow_time),
                    dal.CreateParameter("@url_deny_mode",DbType.Int32,4,p.url_deny_mode),
                    dal.CreateParameter("@enable_files_audit",p.enable_files_audit),                    
                    dal.CreateParameter("@audit_action_add",p.audit_action_add),
                    dal.CreateParameter("@audit_action_delete",p.audit_action_delete),
                    dal.CreateParameter("@audit_action_modify",p.audit_action_modify),
                    dal.CreateParameter("@audit_action_rename",p.audit_action_rename),
                    dal.CreateParameter("@enable_data_backup",p.enable_data_backup),
                    dal.CreateParameter("@save_file_path",p.save_file_path),
                    dal.CreateParameter("@enable_capture",p.enable_capture),
                    dal.CreateParameter("@capture_range_time",DbType.Int32,4,p.capture_range_time),
                    dal.CreateParameter("@capture_time",DbType.Int32,4,p.capture_time),
                    dal.CreateParameter("@capture_type",DbType.Int32,4,p.capture_type),
                    dal.CreateParameter("@capture_max_save_space",DbType.Int32,4,p.capture_max_save_space),
                    dal.CreateParameter("@capture_space_type",DbType.Int32,4,p.capture_space_type),
                    dal.CreateParameter("@captuer_application_key",p.captuer_application_key),
                    dal.CreateParameter("@is_default",p.is_default),
                    dal.CreateParameter("@account",p.account),
                    dal.CreateParameter("@password",p.password),
                    dal.CreateParameter("@domain_name",p.domain_name),

                    dal.CreateParameter("@deny_modem",p.deny_modem),
                    dal.CreateParameter("@deny_wirless",p.deny_wirless),
                    dal.CreateParameter("@deny_external_nic",p.deny_external_nic),
                    dal.CreateParameter("@enable_energy_saving",p.enable_energy_saving),
                    dal.CreateParameter("@enable_screen_saving",p.enable_screen_saving),
                    dal.CreateParameter("@screen_saving_idle_time",DbType.Int32,4,p.screen_saving_idle_time),
                    dal.CreateParameter("@enable_power_saving",p.enable_power_saving),
                    dal.CreateParameter("@power_saving_mode",p.power_saving_mode),
                    dal.CreateParameter("@power_saving_idle_time",DbType.Int32,4,p.power_saving_idle_time),
                    dal.CreateParameter("@enable_alart_message",p.enable_alart_message),
                    dal.CreateParameter("@alart_message_left_time",DbType.Int32,4,p.alart_message_left_time),
                    dal.CreateParameter("@audit_setting_app_usage",p.audit_setting_app_usage),
                    dal.CreateParameter("@audit_setting_url",p.audit_setting_url),
                    dal.CreateParameter("@audit_setting_printer",p.audit_setting_printer),
                    dal.CreateParameter("@audit_setting_im",p.audit_setting_im),
                    dal.CreateParameter("@deny_msn_transfer",p.deny_msn_transfer),
                    dal.CreateParameter("@enable_file_encrypt",p.enable_file_encrypt),
                    dal.CreateParameter("@file_encrypt_expire",p.file_encrypt_expire),
                    dal.CreateParameter("@file_encrypt_days",DbType.Int32,4,p.file_encrypt_days),
                    dal.CreateParameter("@apply_by",DbType.Int32,4,p.apply_by),
                    dal.CreateParameter("@item_key",p.item_key),
                    dal.CreateParameter("@is_customize_policy",p.is_customize_policy),
                    dal.CreateParameter("@enable_device_deny",p.enable_device_deny),
                    dal.CreateParameter("@enable_appdeny",p.enable_appdeny),
                    dal.CreateParameter("@enable_urldeny",p.enable_urldeny),
                    dal.CreateParameter("@enable_prtscr_deny",p.enable_prtscr_deny),
                    dal.CreateParameter("@url_key_always_deny",p.url_key_always_deny),
                    dal.CreateParameter("@deny_upload_file",p.deny_upload_file),
                    dal.CreateParameter("@deny_camera",p.deny_camera),
                    dal.CreateParameter("@deny_portable_device",p.deny_portable_device),
                    dal.CreateParameter("@water_print_enable",p.water_print_enable),
                    dal.CreateParameter("@water_print_txtrule",p.water_print_txtrule),
                    dal.CreateParameter("@water_print_position",p.water_print_position),
                    dal.CreateParameter("@water_mark_alpha",p.water_mark_alpha),
                    dal.CreateParameter("@is_offline_policy",p.is_offline_policy),
                    dal.CreateParameter("@is_storagedeny_hddlow",p.is_storagedeny_hddlow),
                    dal.CreateParameter("@storagedeny_hddlow_size",DbType.Int32,4,p.storagedeny_hddlow_size),
                    dal.CreateParameter("@storagedeny_hddlow_type",DbType.Int32,4,p.storagedeny_hddlow_type),
                    dal.CreateParameter("@is_auditlog_hddlow",p.is_auditlog_hddlow),
                    dal.CreateParameter("@auditlog_hddlow_size",DbType.Int32,4,p.auditlog_hddlow_size),
                    dal.CreateParameter("@auditlog_hddlow_type",DbType.Int32,4,p.auditlog_hddlow_type),
                    dal.CreateParameter("@is_gateway_enable",p.is_gateway_enable),
                    dal.CreateParameter("@gateways",p.gateways),
                    dal.CreateParameter("@enable_network_flow",p.enable_network_flow),
                    dal.CreateParameter("@enable_recently",p.enable_recently),
                    dal.CreateParameter("@water_mark_fontname",p.water_mark_fontname),
                    dal.CreateParameter("@water_mark_fonsize",DbType.Int32,4,p.water_mark_fonsize),
                    dal.CreateParameter("@skype_deny_screen_share",p.skype_deny_screen_share),
                    dal.CreateParameter("@capture_image_quality",DbType.Int32,4,p.capture_image_quality),
                    dal.CreateParameter("@enable_green_software",p.enable_green_software),
                    dal.CreateParameter("@netshare_deny",p.netshare_deny),
                    dal.CreateParameter("@ssid_key",p.ssid_key),
                    dal.CreateParameter("@deny_communicate_com_limited",p.deny_communicate_com_limited),
                    dal.CreateParameter("@deny_camera_limited",p.deny_camera_limited),
                    dal.CreateParameter("@deny_wirless_limited",p.deny_wirless_limited),
                    dal.CreateParameter("@deny_communicate_ultrared_rays_limited",p.deny_communicate_ultrared_rays_limited),
                    dal.CreateParameter("@deny_portable_device_limited",p.deny_portable_device_limited),
                    dal.CreateParameter("@deny_modem_limited",p.deny_modem_limited),
                    dal.CreateParameter("@deny_communicate_usb_limited",p.deny_communicate_usb_limited),
                    dal.CreateParameter("@deny_ommunicate_blue_tooth_limited",p.deny_ommunicate_blue_tooth_limited),
                    dal.CreateParameter("@deny_external_nic_limited",p.deny_external_nic_limited),
                    dal.CreateParameter("@deny_communicate_lpt_limited",p.deny_communicate_lpt_limited),
                    dal.CreateParameter("@deny_cd_limited",p.deny_cd_limited),
                    dal.CreateParameter("@deny_floppy_limited",p.deny_floppy_limited),
                    dal.CreateParameter("@deny_external_limited",p.deny_external_limited),
                    dal.CreateParameter("@deny_network_hd_limited",p.deny_network_hd_limited),
                    dal.CreateParameter("@limited_start_time",p.limited_start_time),
                    dal.CreateParameter("@limited_end_time",p.limited_end_time),
                    dal.CreateParameter("@whitelist_key",p.whitelist_key),
                    dal.CreateParameter("@deny_upload_file_whitelist",p.deny_upload_file_whitelist),
                    dal.CreateParameter("@deny_msn_transfer_mode",p.deny_msn_transfer_mode),
                    dal.CreateParameter("@is_firewall_enable",p.is_firewall_enable),
                    dal.CreateParameter("@deny_line_screen_capture",p.deny_line_screen_capture),
                    dal.CreateParameter("@enable_violation_app",p.enable_violation_app),
                    dal.CreateParameter("@enable_violation_url",p.enable_violation_url),
                    dal.CreateParameter("@enable_violation_usb",p.enable_violation_usb),
                    dal.CreateParameter("@enable_violation_portable",p.enable_violation_portable),
                    dal.CreateParameter("@modify_history",sqlcmd + p.modify_history),
                    dal.CreateParameter("@deny_qq_screen_capture",p.deny_qq_screen_capture),
                    dal.CreateParameter("@deny_wechat_screen_capture",p.deny_wechat_screen_capture),
                    dal.CreateParameter("@qq_deny_screen_share",p.qq_deny_screen_share),
                    dal.CreateParameter("@deny_print_to_software",p.deny_print_to_software),
                    dal.CreateParameter("@wifi_location_control",p.wifi_location_control)
                }
            };

            // The list has one entry, the UPDATE built above.
            lps.Add(sql);
            return lps;
        }
        /// <summary>
        /// Entry point for saving a policy: chooses insert or update for the policy and each child
        /// settings row, then adds the default reset. psw and pwub are used only when p.serial is
        /// set, and their policy_key is overwritten with that serial.
        /// </summary>
        public virtual List<ParameterPrepareSql> GetInsertUpdatePSql(policy p, policy_src_watermark psw,policy_web_upload_backup pwub)
        {
            SQL.getDAL();
            // A customized policy may not be the default, so is_default is turned to "N" on the
            // caller's object; CheckAndSetDefaultPolicy then returns early. Both flags must be
            // non-null here, or Equals throws NullReferenceException.
            if (p.is_customize_policy.Equals("Y") && p.is_default.Equals("Y"))
            {
                p.is_default = "N";
            }

            #region 中释放保单
            // Replaced below by whichever builder runs, so this empty list is never returned as
            // is.
            List<ParameterPrepareSql> lps = new List<ParameterPrepareSql>();

            // A null or empty serial goes to the else branch: only the insert is built, and no
            // watermark or upload-backup statements are added.
            if (!string.IsNullOrEmpty(p.serial))
            {

                // The choice depends on the table as it stands now, not when the batch runs.
                // Example: a serial with 0 matching rows gets an INSERT that keeps the given
                // serial; with 1 or more rows it gets the UPDATE.
                if (GetPolicyCount(p.serial) == 0)
                {
                    lps = GetInsertPSQL(p);
                }
                else
                {
                    lps = GetUpdatePSQL(p);
                }

                // Same decision for the watermark settings: with no rows under this policy key psw
                // is inserted, otherwise it updates the existing rows. psw must be non-null
                // because its policy_key is set first.
                policy_src_watermarkService pswService = policy_src_watermarkService.create();
                List<policy_src_watermark> pswList = pswService.GetByPolicyKey(p.serial);
                psw.policy_key = p.serial;
                if (pswList.Count.Equals(0))
                {
                    lps.AddRange(pswService.GetInsertPPS(p.serial, psw));
                }
                else
                {
                    lps.AddRange(pswService.GetUpdatePPS(p.serial, psw));
                }
                // Same pattern for the web upload backup settings; pwub must be non-null, and its
                // policy_key is tied to the policy serial before the statements are built.
                policy_web_upload_backupService service = policy_web_upload_backupService.create();
                var pwubLst = service.GetByPolicyKey(p.serial);
                pwub.policy_key = p.serial;

                if (pwubLst.Count.Equals(0))
                {
                    lps.AddRange(service.GetInsertPPS(p.serial, pwub));
                }
                else
                {
                    lps.AddRange(service.GetUpdatePPS(p.serial, pwub));
                }
            }
            else
            {
                lps = GetInsertPSQL(p);
            }

            // Added last, so the other defaults are cleared after this policy's own row has been
            // written in the batch.
            CheckAndSetDefaultPolicy(lps, p);
            #endregion
            return lps;
        }
        /// <summary>
        /// 保单设为默认时，取消同类其他保单的默认设置
        /// </summary>
        /// <param name="LstPsql"></param>
        /// <param name="p"></param>
        public void CheckAndSetDefaultPolicy(List<ParameterPrepareSql> LstPsql, Entity.Model.policy p)
        {
            // is_default must be non-null. Only the exact string "Y" goes on; "N", "y" or any
            // other value adds nothing to the list.
            if (!p.is_default.Equals("Y"))
            {
                return;
            }
            // Builds one statement that keeps a single default per offline flag.
            DataAccessLayer dal = SQL.getDAL();
            ParameterPrepareSql item = new ParameterPrepareSql();
            // Clears the default on every other policy with the same offline flag. ISNULL counts a
            // null column as 'N', so a policy whose is_offline_policy is null is grouped with 'N'.
            // Example: saving an offline policy ('Y') as default clears only other offline
            // defaults; the online default keeps its flag. serial<>@serial leaves the saved row
            // alone.
            item.sql = @"UPDATE policy SET is_default='N' 
WHERE ISNULL(is_default,'N')='Y' AND ISNULL(is_offline_policy,'N')=@is_offline_policy AND serial<>@serial;";
            item.ParametersWithAll = new List<List<DbParameter>>()
            {
                new List<DbParameter>() {
                    // A null flag is bound as "N" and a null serial as an empty string, so the
                    // parameters are never DB null.
                    dal.CreateParameter("@is_offline_policy",p.is_offline_policy ?? "N"),
                    dal.CreateParameter("@serial",p.serial ?? string.Empty)
                }
            };

            // Appends to the caller's list in place; nothing is returned.
            LstPsql.Add(item);

        }
        /// <summary>
        /// Builds one batch in three stages. First it removes child rows whose policy_key matches
        /// no policy serial; this covers orphans of any policy, not just p. Next it removes child
        /// rows of customized policies that have p's item_key and offline flag. Last it deletes
        /// those policy rows. Children go before the policy rows so the joins can still find their
        /// parents.
        /// </summary>
        private List<ParameterPrepareSql> GetCustomizedPolicyDeleteSQL(Entity.Model.policy p)
        {
            List<ParameterPrepareSql> lps = new List<ParameterPrepareSql>();
            ParameterPrepareSql sql = new ParameterPrepareSql();
            StringBuilder sb = new StringBuilder();
            DataAccessLayer dal = SQL.getDAL();

            // The four watermark and upload-backup tables are compared through the expression
            // GuidToStr builds for the current database kind, while the later tables compare
            // policy_key as it is.
            var sqlselect = DataAccessLayer.GuidToStr(SQL.getDAL().isMySQL, "policy_key", "");
            // The _app table is cleared before policy_src_watermark, and the whitelist before
            // policy_web_upload_backup, so detail rows go before their headers.
            sb.AppendFormat(@"DELETE FROM policy_src_watermark_app where {0} not in 
(select distinct serial from policy);", sqlselect);
            sb.AppendFormat(@"DELETE FROM policy_src_watermark where {0} not in 
(select distinct serial from policy);", sqlselect);

            sb.AppendFormat(@"DELETE FROM policy_web_upload_backup_whitelist where {0} not in 
(select distinct serial from policy);", sqlselect);
            sb.AppendFormat(@"DELETE FROM policy_web_upload_backup where {0} not in 
(select distinct serial from policy);", sqlselect);


            // Remaining child tables compare policy_key to serial directly, with no conversion.
            sb.Append(@"DELETE FROM policy_audit_files_detail where policy_key not in 
(select distinct serial from policy);");
            sb.Append(@"DELETE FROM policy_deny_app where policy_key not in
(select distinct serial from policy);");
            sb.Append(@"DELETE FROM policy_screencapture_app where policy_key not in
(select distinct serial from policy);");
            sb.Append(@"DELETE FROM policy_url where policy_key not in 
(select distinct serial from policy);");
            sb.Append(@"DELETE FROM policy_usb_devices where policy_key not in
(select distinct serial from policy);");
            sb.Append(@"DELETE FROM policy_deny_im_transfer where policy_key not in
(select distinct serial from policy);");
            sb.Append(@"DELETE FROM policy_apply where policy_key not in 
(select distinct serial from policy);");

            // Second stage: the joins limit deletion to customized policies with the given
            // item_key and offline flag, detail tables first again.
            sb.Append(@"
DELETE pafd 
FROM policy_web_upload_backup_whitelist pafd
INNER JOIN
policy p on p.serial = pafd.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");

            sb.Append(@"
DELETE pafd 
FROM policy_web_upload_backup pafd
INNER JOIN
policy p on p.serial = pafd.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE pafd 
FROM policy_src_watermark_app pafd
INNER JOIN
policy p on p.serial = pafd.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE pafd 
FROM policy_src_watermark pafd
INNER JOIN
policy p on p.serial = pafd.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");





            sb.Append(@"
DELETE pafd 
FROM policy_audit_files_detail pafd
INNER JOIN
policy p on p.serial = pafd.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE pda 
FROM policy_deny_app pda
INNER JOIN
policy p on p.serial = pda.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE pda 
FROM policy_deny_im_transfer pda
INNER JOIN
policy p on p.serial = pda.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE psa 
FROM policy_screencapture_app psa
INNER JOIN
policy p on p.serial = psa.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE pu 
FROM policy_url pu
INNER JOIN
policy p on p.serial = pu.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");
            sb.Append(@"
DELETE pud 
FROM policy_usb_devices pud
INNER JOIN
policy p on p.serial = pud.policy_key
and p.is_customize_policy='Y' and p.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");

            // Unlike the joins above, this one matches the apply row's own item_key and does not
            // require is_customize_policy='Y', so apply rows for the item go for any policy with
            // the same offline flag.
            sb.Append(@"
DELETE pa 
FROM policy_apply pa
INNER JOIN
policy p on p.serial = pa.policy_key
and pa.item_key=@item_key and p.is_offline_policy=@is_offline_policy;");

            // Parent rows are removed only after every child table in both stages has been
            // cleared.
            sb.Append(@"
delete from policy where is_customize_policy='Y' AND item_key =@item_key AND is_offline_policy=@is_offline_policy;");
            sql.sql = sb.ToString();
            sql.ParametersWithAll = new List<List<DbParameter>>()
            {
                new List<DbParameter>() {
                    // Nulls are bound as empty strings. Plain = never matches a NULL column, so a
                    // policy whose is_offline_policy is NULL is not deleted by these statements.
                    dal.CreateParameter("@item_key",p.item_key ?? string.Empty),
                    dal.CreateParameter("@is_offline_policy",p.is_offline_policy ?? string.Empty)
                }
            };
            // The whole batch is one ParameterPrepareSql sharing the two parameters, returned in a
            // new one-element list.
            lps.Add(sql);
            return lps;
        }

        /// <summary>
        /// Rewrites the exception links: deletes every link under the original policy's serial,
        /// then inserts one row per exception under p's serial, so a changed serial moves the
        /// links. An empty list yields only the DELETE. Values are written straight into the SQL
        /// text rather than bound, and ParametersWithAll is left unset.
        /// </summary>
        private void Save_policy_water_mark_exception(policy Orip, policy p, List<ParameterPrepareSql> ps, List<water_mark_exception> lstWaterMarkException)
        {
            DataAccessLayer dal = SQL.getDAL();
            // Both keys are turned into SQL literal text for the current database kind with
            // StrToGuid, because they are written into the SQL text below.
            string oldpolicykey = DataAccessLayer.StrToGuid(dal.isMySQL, Orip.serial);
            string policykey = DataAccessLayer.StrToGuid(dal.isMySQL, p.serial);
            string autoGuid;
            // Computed once, so the same text appears as the serial value in every INSERT below.
            autoGuid = DataAccessLayer.SerialByDBType(dal.isMySQL);

            ParameterPrepareSql item = new ParameterPrepareSql();
            StringBuilder sb = new StringBuilder();
            // Runs before the inserts in the same batch, so links already under the old key never
            // remain alongside the new ones.
            sb.AppendFormat("DELETE FROM policy_water_mark_exception WHERE policy_key={0};", oldpolicykey);
            foreach (water_mark_exception item1 in lstWaterMarkException)
            {
                // Each exception's serial goes through the same StrToGuid conversion as the policy
                // keys.
                string exceptionid = DataAccessLayer.StrToGuid(dal.isMySQL, item1.serial);
                sb.AppendFormat(@"INSERT INTO policy_water_mark_exception(serial,policy_key,water_mark_exception_key)
     VALUES  ({0},{1},{2});", autoGuid, policykey, exceptionid);
            }
            item.sql = sb.ToString();
            // Appended to the caller's list in place; its position there decides when the rewrite
            // runs relative to the caller's other statements.
            ps.Add(item);
        }
    }
}
