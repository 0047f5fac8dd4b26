/*
 * Saves a customized policy block. It builds positional value rows from the _np model for
 * inserting or updating a policy record, loads each policy's child tables into lst_tmp_ fields,
 * and produces prepared statements that reset policy-apply state and store file-encrypt passwords.
 * How _item_keyVSPolicyKeys is read depends on saveFrom. Under SaveFrom.policy its keys are policy
 * keys and its values item keys; under SaveFrom.policy_apply the roles swap. GetKeyInfos,
 * GetDefaultPolicyKeyAndKeyList, the name lookup and the apply-change builders all follow that
 * split. The file-encrypt builders pass lst_tmp_belbetra, which LoadChildTableForProcess fills, so
 * that load belongs before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using System.Data;
using BelbeTra.Entity.Pclist;
using Newtonsoft.Json.Linq;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraSystem.Enum;
using Convert = BelbeTraLibrary.Commons.Convert;
using ParameterPrepareSql = BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql;
namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        #region 插入语句构造

        /// <summary>
        /// Returns exactly one row wrapped in a list. The values carry no column names, so a
        /// value's position is its only link to a column, and adding or moving a field means
        /// placing it at the matching position. policy_key leads the row, the item_key argument
        /// takes the slot where the update row has _np.item_key, and
        /// policyService.GetPolicyModifyHistory(userID) sits between enable_violation_portable and
        /// deny_qq_screen_capture.
        /// </summary>
        private List<List<object>> GetPolicyInsertRows(string policy_key, string item_key)
        {

            List<List<object>> rows_list = new List<List<object>>();
            List<object> rows = new List<object>{
                     policy_key,_np.policy_name, _np.memo,_np.deny_cd,_np.deny_floppy,_np.deny_external,_np.deny_network_hd,_np.deny_cd_attribute,
                     _np.deny_floppy_attribute,_np.deny_external_attribute,_np.deny_network_hd_attribute,_np.deny_communicate_com,_np.deny_communicate_lpt,_np.deny_communicate_ultrared_rays,
                    _np.deny_communicate_usb,_np.deny_ommunicate_blue_tooth,_np.deny_communicate_ms_activesync,_np.deny_modem,_np.deny_wirless,_np.deny_external_nic,
                     _np.storage_allow_time,_np.storage_deny_mode,_np.deny_usb_devices,_np.software_deny_mode,_np.application_key,_np.software_allow_time,_np.url_key,
                     _np.url_key_always_deny,_np.url_allow_time,_np.url_deny_mode,_np.enable_files_audit,_np.audit_action_add,_np.audit_action_delete,
                     _np.audit_action_modify,_np.audit_action_rename,_np.enable_data_backup,_np.save_file_path,_np.account,_np.password,_np.domain_name,
                    _np.enable_capture,_np.capture_range_time,_np.capture_time,_np.capture_type,_np.capture_max_save_space,_np.capture_space_type,_np.captuer_application_key,
                    _np.is_default,_np.enable_energy_saving,_np.enable_screen_saving,_np.screen_saving_idle_time,_np.enable_power_saving,_np.power_saving_mode,
                    _np.power_saving_idle_time,_np.enable_alart_message,_np.alart_message_left_time,_np.audit_setting_app_usage,_np.audit_setting_url,_np.audit_setting_printer,
                    _np.audit_setting_im,_np.deny_msn_transfer,_np.enable_file_encrypt,_np.file_encrypt_expire,_np.file_encrypt_days,_np.apply_by,item_key,
                    _np.is_customize_policy,_np.enable_device_deny,_np.enable_appdeny,_np.enable_urldeny,_np.enable_prtscr_deny,_np.water_print_enable,_np.water_print_txtrule,
                    _np.water_print_position,_np.deny_upload_file,_np.deny_camera,_np.deny_portable_device,_np.water_mark_alpha,_np.is_offline_policy,
                     _np.is_storagedeny_hddlow,_np.storagedeny_hddlow_size,_np.storagedeny_hddlow_type,_np.is_auditlog_hddlow,_np.auditlog_hddlow_size,_np.auditlog_hddlow_type,
                     _np.is_gateway_enable,_np.gateways,_np.enable_network_flow, _np.enable_recently,_np.water_mark_fontname,_np.water_mark_fonsize,_np.skype_deny_screen_share,_np.capture_image_quality,_np.enable_green_software,
                     _np.netshare_deny,_np.ssid_key,_np.deny_communicate_com_limited,
                      _np.deny_camera_limited ,_np.deny_wirless_limited ,_np.deny_communicate_ultrared_rays_limited ,_np.deny_portable_device_limited ,
                     _np.deny_modem_limited ,_np.deny_communicate_usb_limited ,_np.deny_ommunicate_blue_tooth_limited ,
                     _np.deny_external_nic_limited ,_np.deny_communicate_lpt_limited ,_np.deny_cd_limited ,_np.deny_network_hd_limited ,_np.deny_floppy_limited ,_np.deny_external_limited,_np.limited_start_time ,_np.limited_end_time
                     ,_np.is_firewall_enable,_np.deny_line_screen_capture,_np.enable_violation_app,_np.enable_violation_url,_np.enable_violation_usb,_np.enable_violation_portable,policyService.GetPolicyModifyHistory(userID),
                     _np.deny_qq_screen_capture,_np.deny_wechat_screen_capture,_np.qq_deny_screen_share,_np.deny_upload_file_whitelist,_np.wifi_location_control
                     };

            // The outer list always holds this single row.
            rows_list.Add(rows);
            return rows_list;

        }


        /// <summary>
        /// Keeps the same field order as GetPolicyInsertRows, but drops the leading policy_key and
        /// the modify-history value, reads _np.item_key instead of an argument, and ends with
        /// _np.serial. The two rows therefore differ in length and positions, so one cannot stand
        /// in for the other.
        /// </summary>
        private List<List<object>> GetPolicyUpdateRows()
        {

            List<List<object>> rows_list = new List<List<object>>();
            List<object> rows = new List<object>{
                      _np.policy_name, _np.memo,_np.deny_cd,_np.deny_floppy,_np.deny_external,_np.deny_network_hd,_np.deny_cd_attribute,
                     _np.deny_floppy_attribute,_np.deny_external_attribute,_np.deny_network_hd_attribute,_np.deny_communicate_com,_np.deny_communicate_lpt,_np.deny_communicate_ultrared_rays,
                    _np.deny_communicate_usb,_np.deny_ommunicate_blue_tooth,_np.deny_communicate_ms_activesync,_np.deny_modem,_np.deny_wirless,_np.deny_external_nic,
                     _np.storage_allow_time,_np.storage_deny_mode,_np.deny_usb_devices,_np.software_deny_mode,_np.application_key,_np.software_allow_time,_np.url_key,
                     _np.url_key_always_deny,_np.url_allow_time,_np.url_deny_mode,_np.enable_files_audit,_np.audit_action_add,_np.audit_action_delete,
                     _np.audit_action_modify,_np.audit_action_rename,_np.enable_data_backup,_np.save_file_path,_np.account,_np.password,_np.domain_name,
                    _np.enable_capture,_np.capture_range_time,_np.capture_time,_np.capture_type,_np.capture_max_save_space,_np.capture_space_type,_np.captuer_application_key,
                    _np.is_default,_np.enable_energy_saving,_np.enable_screen_saving,_np.screen_saving_idle_time,_np.enable_power_saving,_np.power_saving_mode,
                    _np.power_saving_idle_time,_np.enable_alart_message,_np.alart_message_left_time,_np.audit_setting_app_usage,_np.audit_setting_url,_np.audit_setting_printer,
                    _np.audit_setting_im,_np.deny_msn_transfer,_np.enable_file_encrypt,_np.file_encrypt_expire,_np.file_encrypt_days,_np.apply_by,_np.item_key,
                    _np.is_customize_policy,_np.enable_device_deny,_np.enable_appdeny,_np.enable_urldeny,_np.enable_prtscr_deny,_np.water_print_enable,_np.water_print_txtrule,
                    _np.water_print_position,_np.deny_upload_file,_np.deny_camera,_np.deny_portable_device,_np.water_mark_alpha,_np.is_offline_policy,
                     _np.is_storagedeny_hddlow,_np.storagedeny_hddlow_size,_np.storagedeny_hddlow_type,_np.is_auditlog_hddlow,_np.auditlog_hddlow_size,_np.auditlog_hddlow_type,
                     _np.is_gateway_enable,_np.gateways,_np.enable_network_flow, _np.enable_recently,_np.water_mark_fontname,_np.water_mark_fonsize,_np.skype_deny_screen_share, _np.capture_image_quality,_np.enable_green_software,
                     _np.netshare_deny,_np.ssid_key,
                      _np.deny_communicate_com_limited,
                      _np.deny_camera_limited ,_np.deny_wirless_limited ,_np.deny_communicate_ultrared_rays_limited ,_np.deny_portable_device_limited ,
                     _np.deny_modem_limited ,_np.deny_communicate_usb_limited ,_np.deny_ommunicate_blue_tooth_limited ,
                     _np.deny_external_nic_limited ,_np.deny_communicate_lpt_limited ,_np.deny_cd_limited ,_np.deny_network_hd_limited ,_np.deny_floppy_limited ,_np.deny_external_limited ,_np.limited_start_time ,_np.limited_end_time
                     ,_np.is_firewall_enable,_np.deny_line_screen_capture,_np.enable_violation_app,_np.enable_violation_url,_np.enable_violation_usb,_np.enable_violation_portable,
                     _np.deny_qq_screen_capture,_np.deny_wechat_screen_capture,_np.qq_deny_screen_share,_np.deny_upload_file_whitelist,_np.wifi_location_control
                    ,_np.serial  };
            rows_list.Add(rows);
            return rows_list;
        }
        #endregion
        /// <summary>
        /// 保存定制策略
        /// </summary>
        /// <returns></returns>
        public Result SaveCustomizeBlock()
        {
            Result res = new Result();
            res.Error = false;
            res.Value = string.Empty;
            // The Result handed back is the one SaveBlock builds; the fields set just above do not
            // survive this assignment.
            res = SaveBlock();
            return res;
        }

        /// <summary>
        /// 得到应用到的对象或者应用到的定制策略定制策略名称
        /// </summary>
        /// <returns></returns>
        public string getApplyComputerOrUsersOrPolicy()
        {
            // Builds a comma-separated list of names for whatever the save was applied to. It
            // returns an empty string for any saveFrom other than policy or policy_apply, or under
            // policy_apply for any _DenyType other than "0" or "1".
            string apply = string.Empty;
            DataAccessLayer belbetra = SQL.getDAL();
            switch (saveFrom)
            {
                case SaveFrom.policy_apply:
                    // Under policy_apply the dictionary keys are item keys (see GetKeyInfos):
                    // computer serials when _DenyType is "0", user keys when it is "1".
                    List<string> ls_Policy_keys = _item_keyVSPolicyKeys.Select(i => i.Key).ToList();
                    switch (_DenyType)
                    {
                        case "0"://防范类型-终端
                            // Each key has its single quotes doubled before it is spliced into the
                            // IN list, so O'Neil becomes O''Neil and stays inside its literal.
                            // Names come back in the order the table returns, not in key order.
                            List<string> list_computers = belbetra.getTable(string.Format("select computername from belbetra where serial in ('{0}');", String.Join("','", ls_Policy_keys.Select(k => k.Replace("'", "''"))))).AsEnumerable().Select(i => i.Field<string>("computername")).ToList();
                            apply = String.Join(",", list_computers);
                            break;
                        case "1"://防范类型-用户
                            // Same quoting as the computer branch, but it reads the users table
                            // and returns the disaplay_name column.
                            List<string> users = belbetra.getTable(string.Format("select disaplay_name from users where users_key in ('{0}');", String.Join("','", ls_Policy_keys.Select(k => k.Replace("'", "''"))))).AsEnumerable().Select(i => i.Field<string>("disaplay_name")).ToList();
                            apply = String.Join(",", users);
                            break;

                    }

                    break;
                case SaveFrom.policy:
                    // Under SaveFrom.policy the dictionary keys are policy serials, so this lists
                    // policy names.
                    List<string> Policy_keys = _item_keyVSPolicyKeys.Select(i => i.Key).ToList();
                    List<string> policys = belbetra.getTable(string.Format("select policy_name from policy where serial in ('{0}');", String.Join("','", Policy_keys.Select(k => k.Replace("'", "''"))))).AsEnumerable().Select(i => i.Field<string>("policy_name")).ToList();
                    apply = String.Join(",", policys);
                    break;
                default:
                    break;
            }


            return apply;
        }

        /// <summary>
        /// 加载子表信息，内部自调用
        /// </summary>
        /// <param name="lstPolicyKeys"></param>
        private void LoadChildTableForProcess(List<string> lstPolicyKeys)
        {
            // The computer list is loaded in full and is not filtered by lstPolicyKeys. The
            // file-encrypt password statements below read it through lst_tmp_belbetra.
            lst_tmp_belbetra = policyService.create().GetAllBelbetraForProcess();
            // Each list below is fetched for the given policy keys and assigned to a lst_tmp_
            // field that later statement builders read. Every assignment replaces what the field
            // held before.
            lst_tmp_policy = GetAllPolicyForProcess(lstPolicyKeys);
            lst_tmp_policy_audit_files = GetAllPolicyAuditFileForProcess(lstPolicyKeys);
            lst_tmp_policy_policy_deny_app = GetAllpolicy_deny_appForProcess(lstPolicyKeys);
            lst_tmp_policy_screencapture_app = GetAllpolicy_screencapture_appForProcess(lstPolicyKeys);
            lst_tmp_policy_url = GetAllpolicy_urlForProcess(lstPolicyKeys);
            lst_tmp_policy_usb_devices = GetAllpolicy_usb_devicesForProcess(lstPolicyKeys);
            lst_tmp_policy_portable_devices = GetAllpolicy_portable_devicesForProcess(lstPolicyKeys);
            lst_tmp_policy_nic_white_list = GetAllpolicy_nic_white_listForProcess(lstPolicyKeys);
            // The print-app list is loaded only for this custom build; in any other build
            // lst_tmp_policy_deny_print_app keeps whatever it already held.
            if (Utility.CustomID == CustomID.保密局定制)
            {
                lst_tmp_policy_deny_print_app = policy_deny_print_appService.create().GetPloicyFKDataBySerialForEntity(lstPolicyKeys);
            }
            lst_tmp_policy_ssid = GetAllpolicy_ssidForProcess(lstPolicyKeys);
            lst_tmp_policy_gateway = GetAllpolicy_gatewayForProcess(lstPolicyKeys);
            // Likewise, lst_tmp_policy_vpn is refreshed only for the VPN build and is otherwise
            // left unchanged.
            if (Utility.CustomID == CustomID.VPN定制)
            {
                lst_tmp_policy_vpn = policy_vpnService.create().GetAllpolicy_vpnForProcess(lstPolicyKeys);
            }
            lst_tmp_policy_firewall = GetAllpolicy_FirewallForProcess(lstPolicyKeys);
            lst_tmp_policy_webwhitelist = policy_web_upload_whitelistService.create().GetAllpolicy_WebWhiteListForProcess(lstPolicyKeys);
            lst_tmp_policy_water_mark_exception = policy_water_mark_exceptionService.create().GetAllpolicy_WaterMarkExceptionListForProcess(lstPolicyKeys);
            lst_tmp_policy_src_watermark = new List<policy_src_watermark>();
            lst_tmp_policy_src_watermark_app = new List<scr_watermark_app>();

            lst_tmp_policy_src_watermark = GetAllpolicy_ScrWaterMarkForProcess(lstPolicyKeys);
            lst_tmp_policy_src_watermark_app = GetAllpolicy_ScrWaterMarkAppForProcess(lstPolicyKeys);
            lst_tmp_policy_web_upload_backup = new List<policy_web_upload_backup>();
            lst_tmp_policy_web_upload_backup_whitelist = new List<web_upload_backup_whitelist>();
            lst_tmp_policy_web_upload_backup = policy_web_upload_backupService.create().GetByPolicyKey(lstPolicyKeys);
            lst_tmp_policy_web_upload_backup_whitelist = policy_web_upload_backup_whitelistService.create().GetByPolicyKey(lstPolicyKeys);

        }

        /// <summary>
        /// 获取策略应用预备信息插入prepare sql语句
        /// </summary>
        /// <returns></returns>
        private List<ParameterPrepareSql> GetPolicyApplyChangePsql()
        {
            List<ParameterPrepareSql> psqls = new List<ParameterPrepareSql>();
            // Takes the dictionary keys, which under policy_apply are item keys rather than policy
            // keys. GetBlockPolicyApplyChangePsql calls this overload for that case.
            List<string> lstPolicyKeyForLoad = _item_keyVSPolicyKeys.Keys.ToList();
            policy_apply_changeService apply_srv = new policy_apply_changeService();
            // Any _DenyType other than "0", not only "1", selects the user setting type.
            var p = apply_srv.getResetPolicyApplyChangePS(lstPolicyKeyForLoad ,
                _DenyType.Equals("0") ? DenySettingType.设置给终端 : DenySettingType.设置给用户);
            psqls.AddRange(p);
            return psqls;
        }

        /// <summary>
        /// 获取策略应用预备信息插入prepare sql语句
        /// </summary>
        /// <returns></returns>
        private List<ParameterPrepareSql> GetPolicyApplyChangePsql(List<string> lstPolicyKeyForLoad)
        {

            List<ParameterPrepareSql> psqls = new List<ParameterPrepareSql>();
            policyService srv = policyService.create();
            // The statement that clears apply-error data comes first in the returned list, ahead
            // of the inserts.
            psqls.Add(srv.SetClearPolicyApplyErrorData());
            // One insert covers every key in lstPolicyKeyForLoad.
            psqls.Add(srv.InsertPolicyApplyChange(_is_offline_policy, lstPolicyKeyForLoad));

            //------------------defaultpolicy sql
            string default_policy_key = srv.GetDefaultPolicyKey(is_offline_policy);
            // A second insert, without a key list, is added only when a default policy exists and
            // is among the saved keys. With keys ["p1","p2"] and default "p2" the list holds three
            // statements; with default "p3" it holds two.
            if (!default_policy_key.Equals(string.Empty) && lstPolicyKeyForLoad.Contains(default_policy_key))
            {
                psqls.Add(srv.InsertPolicyApplyChange(_is_offline_policy));
            }

            return psqls;
        }

        /// <summary>
        /// 获取数据表键值对
        /// </summary>
        /// <param name="de"></param>
        /// <returns></returns>
        public PolicyAndItemKey GetKeyInfos(KeyValuePair<string, string> de)
        {
            PolicyAndItemKey vs = new PolicyAndItemKey();
            // Turns one dictionary entry into its policy and item keys, following the saveFrom
            // split.
            switch (saveFrom)
            {
                case SaveFrom.policy:
                    vs.policy_key = de.Key;
                    vs.item_key = de.Value;
                    break;
                case SaveFrom.policy_apply:
                    vs.policy_key = de.Value;
                    vs.item_key = de.Key;
                    break;
                // For any other saveFrom both keys are left as the new object holds them.
                default:
                    break;
            }
            return vs;
        }



        /// <summary>
        /// 根据块状类型获取PolicyApplyChangePsql
        /// </summary>
        /// <param name="lstPolicyKeyForLoad"></param>
        /// <returns></returns>
        private List<ParameterPrepareSql> GetBlockPolicyApplyChangePsql(List<string> lstPolicyKeyForLoad)
        {
            List<ParameterPrepareSql> psqls = new List<ParameterPrepareSql>();
            // Picks the apply-change builder by saveFrom; any other value yields an empty list.
            switch (saveFrom)
            {
                case SaveFrom.policy:
                    psqls = GetPolicyApplyChangePsql(lstPolicyKeyForLoad);
                    break;
                case SaveFrom.policy_apply:
                    psqls = GetPolicyApplyChangePsql();
                    break;
                default:
                    break;
            }
            return psqls;
        }

        /// <summary>
        /// 获取分段数表插入文件加密密码prepare sql语句
        /// </summary>
        /// <param name="lstPolicyKeyForLoad"></param>
        /// <returns></returns>
        private List<ParameterPrepareSql> GetFileEncryptPwdPsql(List<string> lstPolicyKeyForLoad)
        {
            List<ParameterPrepareSql> psqls = new List<ParameterPrepareSql>();
            // Statements are produced only for a FileEncrypt block whose ModifyItems carries both
            // "pwd" and "UserKey"; in every other case the list stays empty.
            if (_customizeBlockType == CustomizeBlockType.FileEncrypt)
            {
                if (_pset.ModifyItems.Keys.Contains("pwd") && _pset.ModifyItems.Keys.Contains("UserKey"))
                {
                    policyService srv = policyService.create();
                    string pwd = Convert.ConvertObjToString(_pset.ModifyItems["pwd"]);
                    string user_key = Convert.ConvertObjToString(_pset.ModifyItems["UserKey"]);
                    // Passes an empty ItemKeys list and lst_tmp_belbetra as filled by
                    // LoadChildTableForProcess. The overload below takes explicit items so the
                    // password is saved per item.
                    psqls = srv.GetInsertFileEncryptPwdPsql(pwd, user_key, lstPolicyKeyForLoad, new List<ItemKeys>(), lst_tmp_belbetra);
                }
            }
            return psqls;
        }
        /// <summary>
        /// 获取分段数表插入文件加密密码prepare sql语句--按item保存密码
        /// </summary>
        /// <param name="lstPolicyKeyForLoad"></param>
        /// <param name="lstItems"></param>
        /// <returns></returns>
        private List<ParameterPrepareSql> GetFileEncryptPwdPsql(List<string> lstPolicyKeyForLoad, List<ItemKeys> lstItems)
        {
            List<ParameterPrepareSql> psqls = new List<ParameterPrepareSql>();
            // Same two checks as the overload above, with the same empty result when either fails.
            if (_customizeBlockType == CustomizeBlockType.FileEncrypt)
            {
                if (_pset.ModifyItems.Keys.Contains("pwd") && _pset.ModifyItems.Keys.Contains("UserKey"))
                {
                    policyService srv = policyService.create();
                    string pwd = Convert.ConvertObjToString(_pset.ModifyItems["pwd"]);
                    string user_key = Convert.ConvertObjToString(_pset.ModifyItems["UserKey"]);
                    // Only the lstItems argument differs from the overload above.
                    psqls = srv.GetInsertFileEncryptPwdPsql(pwd, user_key, lstPolicyKeyForLoad, lstItems, lst_tmp_belbetra);
                }
            }
            return psqls;
        }


        /// <summary>
        /// 统一 根据saveFrom得到默认策略key 和 删除默认策略的key list
        /// </summary>
        /// <param name="_item_keyVSPolicyKeys"></param>
        /// <param name="saveFrom"></param>
        /// <returns></returns>
        public Tuple<List<string>, string> GetDefaultPolicyKeyAndKeyList(Dictionary<string, string> _item_keyVSPolicyKeys, SaveFrom saveFrom)
        {
            // The dictionary and saveFrom parameters hide the fields of the same names, so the
            // result depends on what is passed in, plus the _is_offline_policy field read for the
            // default key.
            List<string> lstPolicyKeyForLoad = new List<string>();
            string default_policy_key = string.Empty;
            switch (saveFrom)
            {
                case SaveFrom.policy:
                    //保存块状,子表数据的表名添加快状表为键的policy_key数据.
                    lstPolicyKeyForLoad = _item_keyVSPolicyKeys.Keys.ToList();
                    default_policy_key = string.Empty;
                    break;
                case SaveFrom.policy_apply:
                    //保存块状,子表数据的表名添加快状表为键的policy_key数据.
                    lstPolicyKeyForLoad = _item_keyVSPolicyKeys.Values.ToList();
                    default_policy_key = policyService.create().GetDefaultPolicyKey(_is_offline_policy);
                    if (!string.IsNullOrEmpty(default_policy_key) && !lstPolicyKeyForLoad.Contains(default_policy_key))
                    {
                        lstPolicyKeyForLoad.Add(default_policy_key);
                    }
                    break;
            }
            // For any other saveFrom the tuple holds an empty list and an empty string.
            return Tuple.Create(lstPolicyKeyForLoad, default_policy_key);
        }
    }
}
