/*
 * Saves one customized block of policy settings to every policy it targets, and loads the
 * child-table rows those policies need. SaveBlock first gets the full key list and the source key.
 * It calls LoadChildTableForProcess once, then for each item-to-policy entry loads the current
 * policy into _np. It copies edited fields from _pset.ModifyItems onto _np by reflection and
 * collects the SQL from getPPSQL. All statements are gathered into one list and run in a single
 * call at the end. The loader methods fetch rows for all keys at once, and LoadPolicySetting
 * slices the cached lst_tmp_ lists into the per-policy _lstn_ fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Reflection;
using BelbeTra.Entity.Model;
using BelbeTra.Entity;
using BelbeTra.DAL;
using BelbeTraSystem.Data;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using BelbeTraLibrary.Enums;
using System.Transactions;
using Newtonsoft.Json;
using ParameterPrepareSql = BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql;

namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        /// <summary>
        /// Collects statements from every item key, then history updates, then apply-change
        /// statements, in that order, and returns whatever Result ExecuteNoneQuery gives back. The
        /// non-error Result built first is replaced by that return value.
        /// </summary>
        private Result SaveBlock()
        {
            Result r = new Result();
            r.Error = false;
            r.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();

            var allPolicyKeys = new List<string>();
            string saveFromPolicykey = string.Empty;
            // The tuple carries two values: Item1 is every policy key involved in this save, and
            // Item2 is the key passed as the second argument to each LoadCurrentPolicy call below.
            var defaultKeys = GetDefaultPolicyKeyAndKeyList(_item_keyVSPolicyKeys, saveFrom);
            allPolicyKeys = defaultKeys.Item1;
            saveFromPolicykey = defaultKeys.Item2;

            // Runs once with the whole key list before the loop, so the child data for every
            // policy is requested together rather than once per item key.
            LoadChildTableForProcess(allPolicyKeys);
            // Accumulates statements across all iterations; nothing reaches the database until the
            // single execute call at the end.
            List<ParameterPrepareSql> pps1 = new List<ParameterPrepareSql>();
            foreach (var itemsKey in _item_keyVSPolicyKeys)
            {
                var keys = GetKeyInfos(itemsKey);
                // Sets up _np for this policy key; the reflection writes and getPPSQL below act on
                // that object, so this call must come first in each iteration.
                LoadCurrentPolicy(keys.policy_key, saveFromPolicykey);
                List<ParameterPrepareSql> pps = new List<ParameterPrepareSql>();
                // The block type decides which ModifyItems keys are copied onto _np and which
                // extra step runs. A type with no case leaves pps empty, so that item key
                // contributes no block statements.
                switch (_customizeBlockType)
                {
                    case CustomizeBlockType.MonitorControl:
                        #region 监控部分
                        // Each key is looked up as a public property of _np. A key with no
                        // matching property is ignored because GetProperty returns null; a value
                        // whose type does not fit the property makes SetValue throw.
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.DeviceDeny:
                        #region USB策略
                        // Keys ending in _add or _remove are not written as properties. For
                        // example, "usb_add" is skipped while "usb" is copied if _np has such a
                        // property.
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;

                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        // Runs after the plain fields are copied and before getPPSQL builds the
                        // statements, so any changes it makes to the state are included in the
                        // SQL.
                        AddRemoveAllowTime();

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.AppDeny:
                        #region 程序部分
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;
                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        AddRemoveAllowTime();

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.UrlDeny:
                        #region URL禁用
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;

                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        AddRemoveAllowTime();

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    // No fields are copied for this block type; its statements come only from
                    // getPPSQL.
                    case CustomizeBlockType.FileAudit:
                        #region 文件审计部分
                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.ScreenCapture:
                        #region 屏幕截图部分
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;

                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.EnergySaving:
                        #region 节能策略
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;
                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.FileEncrypt:
                        #region 文件加解密策略
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            // This case uses its own filter: keys ending in UserKey or pwd are
                            // kept off _np, while keys ending in _add or _remove are copied like
                            // any other.
                            if (key.EndsWith("UserKey") || key.EndsWith("pwd")) continue;
                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.WaterPrint:
                        #region 水印策略
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;
                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.ScrWaterPrint:
                        #region 截屏水印策略
                        // Like the file audit case, no reflection copy happens here; only getPPSQL
                        // contributes statements.
                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.WebUploadBackup:
                        #region 网站身份识别
                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.Gateways:
                        #region 网关策略
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;
                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }
                        // Called after the field copy and before getPPSQL, so the SQL reflects
                        // whatever SetGateWay changes.
                        SetGateWay();

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.Firewall:
                        #region 防火墙策略
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;

                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                    case CustomizeBlockType.WebWhiteList:
                        #region WEB白名单策略
                        foreach (var key in _pset.ModifyItems.Keys)
                        {
                            //如果以_add或_remove结尾则略过字段处理
                            if (key.EndsWith("_add") || key.EndsWith("_remove")) continue;

                            PropertyInfo propertyInfo = _np.GetType().GetProperty(key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(_np, _pset.ModifyItems[key], null);
                            }
                        }

                        pps = getPPSQL(keys.item_key);
                        #endregion
                        break;
                }
                // Appends this key's statements in loop order, so statements for earlier item keys
                // run before those for later ones.
                pps1.AddRange(pps);

                // Adds one history update per item key only when saving from a policy. It must sit
                // inside the loop because GetModifyHistoryInfo reads _np.serial at call time.
                if (saveFrom.Equals(SaveFrom.policy)) pps1.AddRange(GetModifyHistoryInfo());
            }

            // The apply-change statements cover allPolicyKeys as a whole and are added once, after
            // every per-key statement.
            pps1.AddRange(GetBlockPolicyApplyChangePsql(allPolicyKeys));

            r = dal.ExecuteNoneQuery(pps1, true, true);
            return r;
        }
        /// <summary>
        /// Builds one UPDATE that puts the new history text in front of the stored text for the row
        /// whose serial is _np.serial. For example, a stored "B" and new "A" give "AB"; a NULL
        /// stored value counts as empty, leaving just "A".
        /// </summary>
        private List<ParameterPrepareSql> GetModifyHistoryInfo()
        {
            List<ParameterPrepareSql> get = new List<ParameterPrepareSql>();

            ParameterPrepareSql pps = new ParameterPrepareSql();
            var modifyHistory = policyService.GetPolicyModifyHistory(userID);
            DataAccessLayer dal = SQL.getDAL();
            // On SQL Server, DATALENGTH counts bytes, which for an nvarchar value is twice the
            // character count. The SUBSTRING length therefore covers the whole stored string. On
            // MySQL, CONCAT with IFNULL keeps the same prepend order.
            var modifysql = dal.isMySQL ? "CONCAT(@modify_history,IFNULL(modify_history,N''))" : "@modify_history+SUBSTRING(ISNULL(modify_history,N''),1, DATALENGTH(ISNULL(modify_history,N'')))";
            pps.sql = string.Format("UPDATE policy SET modify_history = {0} WHERE serial=@serial;", modifysql);
            // Holds one parameter set, so the statement runs once.
            pps.ParametersWithAll = new List<List<DbParameter>>
            {
                new List<DbParameter>{ dal.CreateParameter("@modify_history", modifyHistory), dal.CreateParameter("@serial", _np.serial) }
            };
            get.Add(pps);

            return get;
        }
        /// <summary>
        /// Reads the policy rows whose serial is among the given keys and whose offline flag
        /// matches _is_offline_policy. A NULL is_offline_policy is treated as 'N'.
        /// </summary>
        private List<policy> GetAllPolicyForProcess(List<string> allPolicyKeys)
        {
            var sql = @"select * from policy where ISNULL(is_offline_policy,'N')=@is_offline_policy 
and serial in ('{1}');";

            // JoinGuidKeys fills the IN list. For keys "g1" and "g2" that are valid GUIDs, the
            // clause becomes serial in ('g1','g2'); keys that do not parse are dropped.
            sql = string.Format(sql, _is_offline_policy, JoinGuidKeys(allPolicyKeys));
            sql = ConnectionManager.TransSQL(sql);
            DataAccessLayer dal = SQL.getDAL();
            // The offline flag goes in through the @is_offline_policy parameter, while the keys
            // are placed directly in the text.
            var parms = new List<DbParameter> { dal.CreateParameter("@is_offline_policy", _is_offline_policy) };
            return dal.getItems<policy>(sql,parms);
        }

        /// <summary>
        /// Returns audit-file detail rows for all keys in one query. The result is not filtered per
        /// policy here; LoadPolicySetting slices the cached lists by policy_key.
        /// </summary>
        private List<policy_audit_files_detail> GetAllPolicyAuditFileForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_audit_files_detail where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_audit_files_detail>(sql).ToList();
        }

        private List<policy_deny_app> GetAllpolicy_deny_appForProcess(List<string> allPolicyKeys)
        {
            // Selects only these columns and maps a NULL always_deny to 'N'. Rows of both type 0
            // and type 1 come back together; LoadPolicySetting splits them by type.
            string sql = @"select serial,policy_key,app_key,type, ISNULL(always_deny,'N') as always_deny from policy_deny_app where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_deny_app>(sql).ToList();
        }

        private List<policy_screencapture_app> GetAllpolicy_screencapture_appForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_screencapture_app where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_screencapture_app>(sql).ToList();
        }

        private List<policy_url> GetAllpolicy_urlForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_url where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_url>(sql).ToList();
        }

        private List<policy_usb_devices> GetAllpolicy_usb_devicesForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_usb_devices where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_usb_devices>(sql).ToList();
        }

        private List<policy_portable_devices> GetAllpolicy_portable_devicesForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_portable_devices where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));
            // Unlike most loaders here, this text is not passed through ConnectionManager.TransSQL
            // and runs through the DAL's getItems.
            return SQL.getDAL().getItems<policy_portable_devices>(sql);
        }

        private List<policy_nic_white_list> GetAllpolicy_nic_white_listForProcess(List<string> allPolicyKeys)
        {
            DataAccessLayer dal = SQL.getDAL();
            // GuidToStr builds a provider-specific column expression, with the alias given as the
            // third argument. The WHERE expression gets an empty alias so it can sit in a
            // condition.
            var serial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            var policy_key = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "policy_key");
            var where_policy_key = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            var whitelist_key = DataAccessLayer.GuidToStr(dal.isMySQL, "whitelist_key", "whitelist_key");
            // Placeholder order matters: {0}, {1} and {2} are the aliased select columns, {4} is
            // the unaliased WHERE column, and {3} is the joined key list.
            var sql = string.Format(@"select {0},{1},{2} from policy_nic_white_list where {4} in ('{3}')", serial, policy_key, whitelist_key, JoinGuidKeys(allPolicyKeys), where_policy_key);
            return dal.getItems<policy_nic_white_list>(sql);
        }

        private List<policy_ssid> GetAllpolicy_ssidForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_ssid where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_ssid>(sql).ToList();
        }

        /// <summary>
        /// Looks up ssid rows by their own serial, not by policy_key, so the caller passes SSID
        /// keys rather than policy keys.
        /// </summary>
        private List<ssid> GetSSIDList(List<string> allSSIDKeys)
        {
            string sql = @"select * from ssid where serial in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allSSIDKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<ssid>(sql).ToList();
        }

        private List<policy_gateway> GetAllpolicy_gatewayForProcess(List<string> allPolicyKeys)
        {
            string sql = @"select * from policy_gateway where policy_key in ('{0}')";
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_gateway>(sql).ToList();
        }

        private List<policy_firewall_rules> GetAllpolicy_FirewallForProcess(List<string> allPolicyKeys)
        {
            // Adds constant columns profile '' and selected 'N'. The link row's serial is returned
            // as Serial and the rule's serial through placeholder {1}. The join keeps only rules
            // linked to one of the given policies.
            string sql = @"select {1},'' as profile,'N' as selected, fr.*,pfr.serial as Serial,pfr.policy_key from firewall_rules fr inner join policy_firewall_rules pfr
on fr.serial=pfr.firewall_rules_key
where policy_key in ('{0}')";
            // When the provider name is MySql.Data.MySqlClient, the rule serial is read through
            // BIN_TO_UUID. Otherwise fr.serial is selected as is.
            sql = string.Format(sql, JoinGuidKeys(allPolicyKeys), ConnectionManager.ProviderNameString == "MySql.Data.MySqlClient" ? "BIN_TO_UUID(fr.serial) as serial" : "fr.serial");

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_firewall_rules>(sql).ToList();
        }

        private List<policy_src_watermark> GetAllpolicy_ScrWaterMarkForProcess(List<string> allPolicyKeys)
        {
            // Delegates to policy_src_watermarkService, which takes the key list directly instead
            // of building SQL here.
            return policy_src_watermarkService.create().GetByPolicyKey(allPolicyKeys);
        }

        private List<scr_watermark_app> GetAllpolicy_ScrWaterMarkAppForProcess(List<string> allPolicyKeys)
        {
            DataAccessLayer dal = SQL.getDAL();
            var serial = DataAccessLayer.GuidToStr(dal.isMySQL, "wuw.serial", "serial");
            var policy_key = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            var where_policy_key = DataAccessLayer.GuidToStr(dal.isMySQL, "pwuw.policy_key", "policy_key");
            var sql = @"select {0},wuw.category, wuw.process,wuw.memo,{1},'N' as selected
from scr_watermark_app wuw inner join policy_src_watermark_app pwuw
on wuw.serial=pwuw.app_key
where {2} in ('{3}')";
            // The aliased pwuw.policy_key expression goes into the select list through {1}, and
            // the unaliased one goes into the WHERE clause through {2}. {0} is the app serial and
            // {3} the keys.
            sql = string.Format(sql, serial,where_policy_key,policy_key, JoinGuidKeys(allPolicyKeys));

            sql = ConnectionManager.TransSQL(sql);
            return BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<scr_watermark_app>(sql).ToList();
        }

        /// <summary>
        /// Keeps only strings that Guid.TryParse accepts, as given without reformatting, and joins
        /// them with "','". The callers' surrounding quotes complete the list: ["x", g1, g2] gives
        /// "g1','g2", used as ('g1','g2').
        /// </summary>
        private static string JoinGuidKeys(IEnumerable<string> keys)
        {
            Guid parsed;
            return string.Join("','", keys.Where(k => Guid.TryParse(k, out parsed)).ToArray());
        }


        /// <summary>
        /// Fills the _lstn_ fields for one policy by filtering the cached lst_tmp_ lists, which
        /// must already be loaded. Some lists match policy_key exactly, while the watermark, web
        /// upload, NIC, print and VPN lists compare lower-cased keys.
        /// </summary>
        private void LoadPolicySetting(string p_key)
        {
            var policyArray = lst_tmp_policy.Where(i => i.serial == p_key).ToList();
            // Takes the first matching policy and applies CheckDefaultValue. With no match, _np
            // keeps its earlier value, and the lines below still run because they sit outside this
            // if.
            if (policyArray.Count > 0) { _np = policyArray[0]; _np.CheckDefaultValue(); }
                _lstn_policy_audit_files_detail = lst_tmp_policy_audit_files.Where(i => i.policy_key == p_key).ToList();

                // Deny-app rows are split by type: type 0 goes to _lstn_policy_deny_app here, and
                // type 1 goes to _lstn_policy_deny_app1 further down.
                _lstn_policy_deny_app = lst_tmp_policy_policy_deny_app.Where(i => i.policy_key == p_key && i.type.Equals((byte)0)).ToList();
                _lstn_policy_src_watermark = lst_tmp_policy_src_watermark.Where(i => i.policy_key.ToLower() == p_key.ToLower()).ToList();
                // _psw is set only when a watermark row matches, from DeepClone of the first one;
                // otherwise it keeps its earlier value. _pwub below follows the same rule.
                if (_lstn_policy_src_watermark.Count > 0) { _psw = _lstn_policy_src_watermark[0].DeepClone(); }
                _lstn_policy_src_watermark_app = lst_tmp_policy_src_watermark_app.Where(i => i.policy_key.ToLower() == p_key.ToLower()).ToList();

                _lstn_policy_web_upload_backup = lst_tmp_policy_web_upload_backup.Where(i => i.policy_key.ToLower() == p_key.ToLower()).ToList();
                if (_lstn_policy_web_upload_backup.Count > 0) { _pwub = _lstn_policy_web_upload_backup[0].DeepClone(); }
                _lstn_policy_web_upload_backup_whitelist = lst_tmp_policy_web_upload_backup_whitelist.Where(i => i.policy_key.ToLower() == p_key.ToLower()).ToList();

                _lstn_policy_deny_app1 = lst_tmp_policy_policy_deny_app.Where(i => i.policy_key == p_key && i.type.Equals((byte)1)).ToList();

                _lstn_policy_screencapture_app = lst_tmp_policy_screencapture_app.Where(i => i.policy_key == p_key).ToList();

                _lstn_policy_url = lst_tmp_policy_url.Where(i => i.policy_key == p_key).ToList();

                _lstn_policy_usb_devices = lst_tmp_policy_usb_devices.Where(i => i.policy_key == p_key).ToList();
                _lstn_policy_portable_devices = lst_tmp_policy_portable_devices.Where(i => i.policy_key == p_key).ToList();
                _lstn_policy_nic_white_list = lst_tmp_policy_nic_white_list.Where(i => i.policy_key.ToLower().Equals(p_key.ToLower())).ToList();
                // The print deny list is refreshed only under this one CustomID value; in any
                // other setting, _lstn_policy_deny_print_app keeps whatever it held before.
                if (Utility.CustomID == CustomID.VelvivioHealth)
                {
                    _lstn_policy_deny_print_app = lst_tmp_policy_deny_print_app.Where(i => i.policy_key.ToLower().Equals(p_key.ToLower())).ToList();
                }
                _lstn_policy_ssid = lst_tmp_policy_ssid.Where(i => i.policy_key == p_key).ToList();
                
                _lstn_policy_gateway = lst_tmp_policy_gateway.Where(i => i.policy_key == p_key).ToList();

                _lstn_policy_vpn = lst_tmp_policy_vpn.Where(i => i.policy_key.ToLower() == p_key.ToLower()).ToList(); 
        }
    }
}
