/*
 * Builds the ordered list of SQL entries that saves a policy edit, either by updating an existing
 * policy in place or by creating a new customized policy for one item and re-linking that item to
 * it. getPPSQL chooses the path from saveFrom, then for each category present in _pset.ModifyItems
 * calls a Getpolicy_*Sql helper that appends a delete followed by a fresh insert batch, and ends
 * with a policy history log entry. The helpers read shared instance state (_np, _pset, _psw, _pwub
 * and the Get_*_Result lists) and only append to the list they are given, so the entries depend on
 * their order. AddRemoveAllowTime and SetGateWay fold add/remove edits into fields of _np, and the
 * lstGet*AddRows methods pull the chosen values out of ModifyItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTra.Entity.Pclist;
using BelbeTraSystem.Data;
using BelbeTra.DAL;
using System.Data;
using System.Data.Common;

namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        #region Get PPS
        /// <summary>
        /// Both entries come from policy_vpnService: a delete of the policy's VPN rows, then an
        /// insert built from Getpolicy_vpn_InsertRows for the same key.
        /// </summary>
        private void Getpolicy_VpnySql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            //vpn
            lst_sqls.AddRange(policy_vpnService.create().GetDeletePPS(new_policy_key));
            // The delete is appended first, so the insert replaces the policy's VPN rows rather
            // than adding to them.
            lst_sqls.AddRange(policy_vpnService.create().GetInsertPPS(new_policy_key, Getpolicy_vpn_InsertRows(new_policy_key)));
        }
        /// <summary>
        /// Assigning to pps inside this method only changes the local parameter; the caller's
        /// variable is untouched, as in every helper here that receives pps.
        /// </summary>
        private void Getpolicy_firewallSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            //firewall
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_firewall_rules WHERE policy_key = '{0}';", new_policy_key);
            lst_sqls.Add(pps);

            pps = new DataAccessLayer.ParameterPrepareSql();
            // The serial is SQL function text, not a value, so the database generates a distinct
            // id for each inserted row: newid() by default, UUID_TO_BIN(UUID()) when the provider
            // is MySQL.
            string newPolicyFirewallSerial = "newid()";
            if (da.ProviderName == "MySql.Data.MySqlClient")
            {
                newPolicyFirewallSerial = "UUID_TO_BIN(UUID())";
            }
            List<Guid> lstn_policy_firewall_rules_serial = Get_Firewall_Result();
            StringBuilder policy_firewall_rules_insertsql = new StringBuilder();
            foreach (Guid firewall_rules_serial in lstn_policy_firewall_rules_serial)
            {
                // Fills the insert template with three arguments in order: serial expression,
                // policy key, rule serial. On MySQL the rule GUID is wrapped in
                // UUID_TO_BIN('...'); otherwise it is a quoted string literal.
                policy_firewall_rules_insertsql.AppendFormat(
                    policy_policy_firewall_insert_sql,
                    newPolicyFirewallSerial, new_policy_key,
                    da.ProviderName == "MySql.Data.MySqlClient" ? string.Format("UUID_TO_BIN('{0}')", firewall_rules_serial.ToString()) : string.Format("'{0}'", firewall_rules_serial.ToString()));
            }
            pps.sql = policy_firewall_rules_insertsql.ToString();
            // With no rules the insert batch is skipped, but the delete is already in the list, so
            // clearing all rules leaves the policy with none.
            if (policy_firewall_rules_insertsql.Length > 0)
                lst_sqls.Add(pps);
        }
        private void Getpolicy_WebWhiteListSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            //web upload whitelist
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_web_upload_whitelist WHERE policy_key = '{0}';", new_policy_key);
            lst_sqls.Add(pps);

            pps = new DataAccessLayer.ParameterPrepareSql();
            string newPolicyWebUploadWhitelistSerial = "newid()";
            if (da.ProviderName == "MySql.Data.MySqlClient")
            {
                // Unlike the firewall path, MySQL uses plain uuid() here, which yields UUID text
                // rather than the binary form.
                newPolicyWebUploadWhitelistSerial = "uuid()";
            }
            List<string> lstn_web_upload_whitelist_serial = Get_WebWhiteList_Result();
            StringBuilder web_upload_whitelist_insertsql = new StringBuilder();
            foreach (string web_upload_whitelist_serial in lstn_web_upload_whitelist_serial)
            {
                // Single quotes in each entry are doubled before it is put into the SQL text; a
                // null entry is passed as null, which AppendFormat writes as an empty string.
                web_upload_whitelist_insertsql.AppendFormat(
                    policy_policy_web_upload_whitelist_insert_sql,
                    newPolicyWebUploadWhitelistSerial, new_policy_key,
                    web_upload_whitelist_serial == null ? null : web_upload_whitelist_serial.Replace("'", "''"));
            }
            pps.sql = web_upload_whitelist_insertsql.ToString();
            if (web_upload_whitelist_insertsql.Length > 0)
                lst_sqls.Add(pps);
        }
        /// <summary>
        /// Here the GUID handling goes through DataAccessLayer.StrToGuid and SerialByDBType, which
        /// return complete SQL expressions for the current database, so the policy key is used
        /// without surrounding quotes.
        /// </summary>
        private void Getpolicy_WaterMarkExceptionListSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            //policy_water_mark_exception
            pps = new DataAccessLayer.ParameterPrepareSql();
            string policyGuidSql = DataAccessLayer.StrToGuid(da.isMySQL, new_policy_key);
            pps.sql = string.Format("DELETE FROM policy_water_mark_exception WHERE policy_key = {0};", policyGuidSql);
            lst_sqls.Add(pps);

            pps = new DataAccessLayer.ParameterPrepareSql();
            string newPolicyWaterMarkExceptionSerial = DataAccessLayer.SerialByDBType(da.isMySQL);
            string policyKeyGuidSql = DataAccessLayer.StrToGuid(da.isMySQL, new_policy_key);
            List<string> lstn_water_mark_exception_serial = Get_WaterMarkExceptionList_Result();
            StringBuilder policy_insertsql_builder = new StringBuilder();
            foreach (string water_mark_exception_serial in lstn_water_mark_exception_serial)
            {
                // Each exception serial has its quotes doubled and is then turned into a
                // provider-specific GUID expression before it fills the template's third argument.
                string file_audit_list_serialGuidSql = DataAccessLayer.StrToGuid(da.isMySQL,
                    water_mark_exception_serial == null ? null : water_mark_exception_serial.Replace("'", "''"));
                policy_insertsql_builder.AppendFormat(
                    policy_water_mark_exception_insert_sql,
                    newPolicyWaterMarkExceptionSerial,
                    policyKeyGuidSql,
                    file_audit_list_serialGuidSql);
            }
            pps.sql = policy_insertsql_builder.ToString();
            if (policy_insertsql_builder.Length > 0)
                lst_sqls.Add(pps);
        }
        /// <summary>
        /// The result is a dictionary, so there is at most one row per key; each key is
        /// quote-escaped and written with the deny_mode of its value.
        /// </summary>
        private void Getpolicy_deny_im_transferSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            //Web IM App
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_deny_im_transfer WHERE policy_key = '{0}';", new_policy_key);
            lst_sqls.Add(pps);

            pps = new DataAccessLayer.ParameterPrepareSql();
            string newPolicyDenyIMTransferSerial = "newid()";
            if (da.ProviderName == "MySql.Data.MySqlClient")
            {
                newPolicyDenyIMTransferSerial = "UUID_TO_BIN(UUID())";
            }
            Dictionary<string, policy_deny_im_transfer> lstn_policy_deny_im_transfer_serial = Get_policy_deny_im_transfer_Result();
            StringBuilder policy_deny_im_transfer_insertsql = new StringBuilder();

            foreach (KeyValuePair<string, policy_deny_im_transfer> kv in lstn_policy_deny_im_transfer_serial)
            {
                policy_deny_im_transfer_insertsql.AppendFormat(
                    policy_deny_im_transfer_insert_sql,
                    newPolicyDenyIMTransferSerial, new_policy_key, kv.Key.Replace("'", "''"), kv.Value.deny_mode);
            }
            pps.sql = policy_deny_im_transfer_insertsql.ToString();
            if (policy_deny_im_transfer_insertsql.Length > 0)
                lst_sqls.Add(pps);
        }
        #endregion Get PPS
        /// <summary>
        /// Produces every statement for one save. saveFrom chooses between updating the policy
        /// named by _np.serial and creating a new customized policy for item_key. Then each
        /// category found in _pset.ModifyItems is appended, and a log entry goes last. If saveFrom
        /// matches neither case, new_policy_key stays empty and the category helpers and log still
        /// run with that empty key.
        /// </summary>
        private List<DataAccessLayer.ParameterPrepareSql> getPPSQL(string item_key)
        {
            List<DataAccessLayer.ParameterPrepareSql> lst_sqls = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer da = SQL.getDAL();
            string new_policy_key = string.Empty;
            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            //policy
            _np.is_offline_policy = _is_offline_policy;
            policyService ps = policyService.create();
            //policy Log
            StringBuilder sbMemo; 
            policyService ps2;
            List<string> itemkeys; 
            string policy_apply_memo;
            switch (saveFrom)
            {
                case SaveFrom.policy:
                    {
                        // Editing an existing policy keeps its own serial as the key, so every
                        // category helper below targets that policy.
                        new_policy_key = _np.serial;
                        _np.is_customize_policy = "N";

                        // Detail rows for the modified items are deleted first, and the category
                        // inserts later in the list rebuild them.
                        lst_sqls.AddRange(ps.GetDeletePolicyDetailPPS(new_policy_key, _pset.ModifyItems));
                        //get encrypt file list pwd
                        List<DataAccessLayer.ParameterPrepareSql> psql_encrypt = GetFileEncryptPwdPsql(new List<string> { new_policy_key });
                        lst_sqls.AddRange(psql_encrypt);

                        policy_src_watermarkService ps_sw = policy_src_watermarkService.create();
                        // A watermark settings insert is added only when
                        // _lstn_policy_src_watermark is empty; otherwise no insert is added here.
                        if (_lstn_policy_src_watermark.Count.Equals(0))
                        {
                            lst_sqls.AddRange(ps_sw.GetInsertPPS(new_policy_key, _psw));
                        }

                        policy_web_upload_backupService ps_wub = policy_web_upload_backupService.create();
                        if (_lstn_policy_web_upload_backup.Count.Equals(0))
                        {
                            lst_sqls.AddRange(ps_wub.GetInsertPPS(new_policy_key, _pwub));
                        }

                        // The update is parameterized: getNewCMD prepares the command text,
                        // getParameterInfoFromSQLCmd derives parameter types and sizes from the
                        // same template, and GetPolicyUpdateRows supplies the values.
                        pps = new DataAccessLayer.ParameterPrepareSql();
                        pps.sql = da.getNewCMD(policy_update_sql);
                        pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_update_sql);
                        pps.ParametersRows = GetPolicyUpdateRows();
                        lst_sqls.Add(pps);

                    }
                    break;
                case SaveFrom.policy_apply:
                    {
                        // A fresh GUID on every apply means each apply writes a new policy row;
                        // the item's previous customized policy is deleted further down.
                        Guid g = Guid.NewGuid();
                        new_policy_key = g.ToString();
                        // A customized policy is never the default and carries an empty name.
                        _np.is_customize_policy = "Y";
                        _np.is_default = "N";
                        _np.policy_name = string.Empty;

                        // A _DenyType of "1" records the policy as applied by user; any other
                        // value records it as applied by device.
                        _np.apply_by = _DenyType.Equals("1") ? (int?)policyService.ApplyBy.User : (int?)policyService.ApplyBy.Device;
                        // The watermark and upload-backup setting objects take the new key so
                        // their inserts attach to the new policy.
                        _psw.policy_key = new_policy_key;
                        _pwub.policy_key = new_policy_key;

                        #region policy_apply
                        // Collects the association SQL and the deletes of the item's old apply,
                        // watermark, watermark-app, backup and backup-whitelist rows into one text
                        // batch, which becomes a single list entry.
                        StringBuilder sb = new StringBuilder();
                        ps.userKey = userKey;
                        ps.userID = userID;
                        // The last flags say whether "pwd" is among the modified items and pass
                        // lst_tmp_belbetra through.
                        sb.Append(ps.GetPlicyAssociateSql(new_policy_key, item_key, _is_offline_policy, _customizeBlockType, _DenyType, _pset.ModifyItems.Keys.Contains("pwd"), lst_tmp_belbetra));

                        policy_applyService ps_policy_apply = policy_applyService.create();
                        sb.Append(ps_policy_apply.GetDeleteSql(item_key, _is_offline_policy));
                        #endregion policy_apply         

                        policy_src_watermarkService ps_policy_src_watermark = policy_src_watermarkService.create();
                        policy_src_watermark_appService ps_policy_src_watermark_app = policy_src_watermark_appService.create();
                        sb.Append(ps_policy_src_watermark.GetDeleteSql(item_key, _is_offline_policy));
                        sb.Append(ps_policy_src_watermark_app.GetDeleteSql(item_key, _is_offline_policy));
                        sb.Append(ps_policy_src_watermark.GetInsertSql(new_policy_key, _psw));

                        policy_web_upload_backupService ps_policy_web_upload_backup = policy_web_upload_backupService.create();
                        policy_web_upload_backup_whitelistService ps_policy_web_upload_backup_whitelist = policy_web_upload_backup_whitelistService.create();
                        sb.Append(ps_policy_web_upload_backup.GetDeleteSql(item_key, _is_offline_policy));
                        sb.Append(ps_policy_web_upload_backup_whitelist.GetDeleteSql(item_key, _is_offline_policy));

                        // Removes the item's earlier customized policy that has the same offline
                        // flag; isnull treats a missing flag as 'N'. Both values have their quotes
                        // doubled.
                        sb.AppendFormat(@"
delete from policy where item_key='{0}' and isnull(is_customize_policy,'N')='Y'
and isnull(is_offline_policy,'N')='{1}';",
                            item_key == null ? null : item_key.Replace("'", "''"),
                            _is_offline_policy == null ? null : _is_offline_policy.Replace("'", "''"));

                        pps = new DataAccessLayer.ParameterPrepareSql();
                        // The whole text batch passes through ConnectionManager.TransSQL before it
                        // is stored as one entry.
                        pps.sql = DAL.ConnectionManager.TransSQL(sb.ToString());
                        lst_sqls.Add(pps);

                        // Backup inserts come after the batch that deleted the item's old backup
                        // rows, so they are not removed again.
                        lst_sqls.AddRange(ps_policy_web_upload_backup.GetInsertSql(new_policy_key, _pwub));

                        // The new policy row is inserted after the old customized policy was
                        // deleted in the batch above.
                        pps = new DataAccessLayer.ParameterPrepareSql();
                        pps.sql = da.getNewCMD(policy_insert_sql);
                        pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_insert_sql);
                        pps.ParametersRows = GetPolicyInsertRows(new_policy_key, item_key);
                        lst_sqls.Add(pps);

                        // File-encryption password statements are built for the new key together
                        // with this item and its deny type.
                        List<DataAccessLayer.ParameterPrepareSql> psql_encrypt = GetFileEncryptPwdPsql(new List<string> { new_policy_key },
                            new List<ItemKeys>
                            {
                                new ItemKeys{ item_key = item_key, deny_type = _DenyType}
                            });
                        lst_sqls.AddRange(psql_encrypt);

                        // The policy_apply link from item_key to the new policy is appended after
                        // the policy row itself.
                        lst_sqls.AddRange(ps_policy_apply.GetInsertPPS(item_key, new_policy_key, _DenyType, _is_offline_policy));
                    }
                    break;
                default:
                    break;
            }

            // Each category below runs only when ModifyItems holds its add or remove key. Both
            // keys lead to the same helper, and the helpers shown here delete and rewrite the
            // whole category for new_policy_key.
            if (_pset.ModifyItems.ContainsKey("FileAudit_add") || _pset.ModifyItems.ContainsKey("FileAudit_remove"))
            {
                Getpolicy_audit_files_detailSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("application_key_add") || _pset.ModifyItems.ContainsKey("application_key_remove"))
            {
                Getpolicy_deny_appSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("application_group_add") || _pset.ModifyItems.ContainsKey("application_group_remove"))
            {
                Getpolicy_deny_appGrpSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("capture_application_key_add") || _pset.ModifyItems.ContainsKey("capture_application_key_remove"))
            {
                Getpolicy_screencapture_appSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("url_add") || _pset.ModifyItems.ContainsKey("url_remove"))
            {
                Getpolicy_urlSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("deny_usb_devices_add") || _pset.ModifyItems.ContainsKey("deny_usb_devices_remove"))
            {
                Getpolicy_usb_devicesSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("portable_devices_add") || _pset.ModifyItems.ContainsKey("portable_devices_remove"))
            {
                Getpolicy_portable_devicesSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("NicWhite_devices_add") || _pset.ModifyItems.ContainsKey("NicWhite_devices_remove"))
            {
                Getpolicy_nic_white_listSql(da, pps, lst_sqls, new_policy_key);
            }
            // This category is handled only for one CustomID value; for any other value its edits
            // add no SQL.
            switch (BelbeTraLibrary.Commons.Utility.CustomID)
            {
                case BelbeTraLibrary.Enums.CustomID.JalleRex:
                    {
                        if (_pset.ModifyItems.ContainsKey("DenyPrintApp_devices_add") || _pset.ModifyItems.ContainsKey("DenyPrintApp_devices_remove"))
                        {
                            Getpolicy_deny_print_appSql(da, pps, lst_sqls, new_policy_key);
                        }
                    }
                    break;
            }
            // The watermark and upload-backup helpers run on every save, unlike the categories
            // guarded by ModifyItems keys.
            Getpolicy_src_watermarkSql(da, pps, lst_sqls, new_policy_key);
            if (_pset.ModifyItems.ContainsKey("SrcWaterMarkAppAdd") || _pset.ModifyItems.ContainsKey("SrcWaterMarkAppRemove"))
            {
                Getpolicy_src_watermark_appSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("src_watermark_enable"))
            {
                // The enable flag is converted to a string, with the N status passed as the
                // fallback value.
                string enable = BelbeTraLibrary.Commons.Convert.ConvertObjToString(_pset.ModifyItems["src_watermark_enable"], policy_src_watermarkService.SrcWaterMarkEnableStatus.N.ToString());
                lst_sqls.AddRange(policy_src_watermarkService.create().GetEnablePPS(new_policy_key, enable));
            }
            Getpolicy_web_upload_backupSql(da, pps, lst_sqls, new_policy_key);
            if (_pset.ModifyItems.ContainsKey("cem_WhiteList_Add") || _pset.ModifyItems.ContainsKey("cem_WhiteList_Remove"))
            {
                Getpolicy_web_upload_backup_whitelistSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("web_upload_backup_enable"))
            {
                string enable = BelbeTraLibrary.Commons.Convert.ConvertObjToString(_pset.ModifyItems["web_upload_backup_enable"], policy_web_upload_backupService.WebUploadBackupEnableStatus.N.ToString());
                lst_sqls.AddRange(policy_web_upload_backupService.create().GetEnablePPS(new_policy_key, enable));
            }

            if (_pset.ModifyItems.ContainsKey("ssids_add") || _pset.ModifyItems.ContainsKey("ssids_remove"))
            {
                Getpolicy_ssidSql(da, pps, lst_sqls, new_policy_key);
            }
            if (_pset.ModifyItems.ContainsKey("gateways_add") || _pset.ModifyItems.ContainsKey("gateways_remove"))
            {
                Getpolicy_gatewaySql(da, pps, lst_sqls, new_policy_key);
            }
            switch (BelbeTraLibrary.Commons.Utility.CustomID)
            {
                case BelbeTraLibrary.Enums.CustomID.Belmerix:
                    {
                        if (_pset.ModifyItems.ContainsKey("vpn_add") || _pset.ModifyItems.ContainsKey("vpn_remove"))
                        {
                            // The VPN category is likewise limited to a single CustomID value.
                            Getpolicy_VpnySql(da, pps, lst_sqls, new_policy_key);
                        }
                    }
                    break;
            }
            if (_pset.ModifyItems.ContainsKey("firewall_add") || _pset.ModifyItems.ContainsKey("firewall_remove"))
            {
                Getpolicy_firewallSql(da, pps, lst_sqls, new_policy_key);
            }

            // IM transfer is guarded by one key, not an add/remove pair, because its value holds
            // the whole settings dictionary.
            if (_pset.ModifyItems.ContainsKey("DenyIMFileTransfer"))
            {
                Getpolicy_deny_im_transferSql(da, pps, lst_sqls, new_policy_key);
            }

            if (_pset.ModifyItems.ContainsKey("webwhitelist_add") || _pset.ModifyItems.ContainsKey("webwhitelist_remove"))
            {
                Getpolicy_WebWhiteListSql(da, pps, lst_sqls, new_policy_key);
            }

            if (_pset.ModifyItems.ContainsKey("water_mark_exception_add") || _pset.ModifyItems.ContainsKey("water_mark_exception_remove"))
            {
                Getpolicy_WaterMarkExceptionListSql(da, pps, lst_sqls, new_policy_key);
            }

            #region Policy Log
            // The history entry is always appended last, after all data changes, whichever path
            // ran.
            sbMemo = new StringBuilder();
            ps2 = policyService.create();
            ps2.userKey = userKey;
            ps2.DenyType = _DenyType;
            ps2.lng = lng;
            itemkeys = new List<string> { item_key };
            sbMemo.Append(ps2.get_PolicyCustomizeApplyHistory_sql(_np, itemkeys));
            
            // The memo text is bound as the policy_apply_memo parameter instead of being formatted
            // into the SQL.
            policy_apply_memo = ps2.get_PolicyCustomizeApplyHistory(_np, itemkeys);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sbMemo.ToString();
            pps.ParametersWithAll = new List<List<DbParameter>>();
            pps.ParametersWithAll.Add(new List<DbParameter> {
                    da.CreateParameter("policy_apply_memo", policy_apply_memo),
                });
            lst_sqls.Add(pps);
            #endregion Policy Log
            return lst_sqls;
        }
        /// <summary>
        /// Returns the item keys linked to the policy in _np.serial with deny_setting_type 0. Rows
        /// whose item_key is an empty string are dropped, while a null item_key still passes the
        /// filter.
        /// </summary>
        private List<string> getPolicyApplyItemKeys()
        {
            List<string> lst_item_keys = new List<string>();
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Format("select item_key from policy_apply where policy_key='{0}' and deny_setting_type=0 ", _np.serial);
            DataTable dt = da.getTable(sql);
            List<string> itemkeys = dt.AsEnumerable().Where(i => i.Field<string>("item_key") != string.Empty)
                .Select(i => i.Field<string>("item_key")).ToList();
            return itemkeys;
        }
        /// <summary>
        /// Merges allow-time edits into the _np property chosen by the block type. Other block
        /// types leave the name empty, and the method returns when no property of that name is
        /// found.
        /// </summary>
        private void AddRemoveAllowTime()
        {
            string field = string.Empty;
            switch (_customizeBlockType)
            {
                case CustomizeBlockType.DeviceDeny:
                    field = "storage_allow_time";
                    break;
                case CustomizeBlockType.AppDeny:
                    field = "software_allow_time";
                    break;
                case CustomizeBlockType.UrlDeny:
                    field = "url_allow_time";
                    break;
            }
            string field_add = field + "_add";
            string field_remove = field + "_remove";
            var pi = _np.GetType().GetProperty(field);
            if (pi == null)
                return;
            string newValue = string.Empty;
            // With exactly one item, the add value replaces the stored value outright.
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                newValue = _pset.ModifyItems[field_add].ToString();
            }
            else
            {
                // With several items the value is merged position by position. Where the add mask
                // has '0', a '1' becomes '0'; where the remove mask has '0', a '0' becomes '1'.
                // For example old "1100", add "0101", remove "1110" gives "0100" and then "0101".
                // A mask whose length differs from the old value is ignored.
                string oldValue = pi.GetValue(_np, null).ToString();
                StringBuilder valueTmp = new StringBuilder(oldValue);
                if (_pset.ModifyItems.ContainsKey(field_add) && _pset.ModifyItems[field_add] != null)
                {
                    string add = _pset.ModifyItems[field_add].ToString();
                    if (add.Length == oldValue.Length)
                    {
                        for (int i = 0; i < valueTmp.Length; i++)
                        {
                            if (add[i] == '0')
                            {
                                if (valueTmp[i] == '1')
                                    valueTmp[i] = '0';
                            }
                        }
                    }
                }
                if (_pset.ModifyItems.ContainsKey(field_remove) && _pset.ModifyItems[field_remove] != null)
                {
                    string remove = _pset.ModifyItems[field_remove].ToString();
                    if (remove.Length == oldValue.Length)
                    {
                        for (int i = 0; i < valueTmp.Length; i++)
                        {
                            if (remove[i] == '0')
                            {
                                if (valueTmp[i] == '0')
                                    valueTmp[i] = '1';
                            }
                        }
                    }
                }
                newValue = valueTmp.ToString();
            }
            pi.SetValue(_np, newValue, null);
        }
        /// <summary>
        /// Returns the mac of each gateways_add row marked selected "Y".
        /// </summary>
        private List<string> lstGetGatewayAddRows()
        {
            List<string> lst = new List<string>();
            if (_pset.ModifyItems.ContainsKey("gateways_add"))
            {
                lst = (_pset.ModifyItems["gateways_add"] as List<DataRow>).Where(i => i.Field<string>("selected") == "Y").Select(i => i.Field<string>("mac")).ToList();
            }
            return lst;
        }
        /// <summary>
        /// Keeps policy_firewall_rules entries marked selected "Y" and reads each serial through
        /// firewall_rules.
        /// </summary>
        private List<Guid> lstGetFirewallAddRows()
        {
            List<Guid> lst = new List<Guid>();
            if (_pset.ModifyItems.ContainsKey("firewall_add"))
            {
                lst = (_pset.ModifyItems["firewall_add"] as List<policy_firewall_rules>).Where(i => i.selected.Equals("Y")).Select(i => ((firewall_rules)i).serial).ToList();
            }
            return lst;
        }
        private List<string> lstGetWebWhiteListAddRows()
        {
            List<string> lst = new List<string>();
            if (_pset.ModifyItems.ContainsKey("webwhitelist_add"))
            {
                // Keeps entries marked selected "Y" and returns their serial strings.
                lst = (_pset.ModifyItems["webwhitelist_add"] as List<policy_web_upload_whitelist>).Where(i => i.selected.Equals("Y")).Select(i => i.serial).ToList();
            }
            return lst;
        }
        private List<string> lstGetWaterMarkExceptionAddRows()
        {
            List<string> lst = new List<string>();
            if (_pset.ModifyItems.ContainsKey("water_mark_exception_add"))
            {
                // Splits a comma-separated string. An empty string gives an empty list, and parts
                // are not trimmed, so "a, b" keeps the leading space in " b".
                string added = _pset.ModifyItems["water_mark_exception_add"].ToString();
                if (!added.Equals(string.Empty))
                    lst = new List<string>(added.Split(','));
            }
            return lst;
        }
        private Dictionary<string, policy_deny_im_transfer> lstGetDenyIMFileTransferRows()
        {
            Dictionary<string, policy_deny_im_transfer> lst = new Dictionary<string, policy_deny_im_transfer>();
            if (_pset.ModifyItems.ContainsKey("DenyIMFileTransfer"))
            {
                // Returns the stored dictionary itself; if the value is not of that type, the as
                // cast yields null.
                lst = _pset.ModifyItems["DenyIMFileTransfer"] as Dictionary<string, policy_deny_im_transfer>;
            }
            return lst;
        }
        private List<string> lstGetSSIDAddRows()
        {
            List<string> lst = new List<string>();
            if (_pset.ModifyItems.ContainsKey("ssids_add"))
            {
                // Unlike gateways, every ssids_add row is kept, with no selected filter, and its
                // serial column is converted to a string.
                lst = (_pset.ModifyItems["ssids_add"] as List<DataRow>).Select(i => i["serial"].ToString()).ToList();
            }
            return lst;
        }
        /// <summary>
        /// Writes the gateway MAC list and SSID key list to _np as comma-joined strings. With one
        /// item the add lists replace them; otherwise they are merged with the current values.
        /// </summary>
        private void SetGateWay()
        {
            List<string> lstn_gateways = new List<string>();
            List<policy_ssid> pssids = new List<policy_ssid>();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                lstn_gateways = lstGetGatewayAddRows();
                _np.gateways = string.Join(",", lstn_gateways);

                pssids = lstGetPolicySSIDAddRows();
                string ssids = string.Empty;
                foreach (policy_ssid pssid in pssids)
                {
                    // Each ssid_key is followed by a comma, and the trailing one is trimmed, so an
                    // empty list gives an empty string.
                    ssids += pssid.ssid_key + ",";
                }
                ssids = ssids.TrimEnd(',');
                _np.ssid_key = ssids;
            }
            else
            {
                // Existing values minus the removed MACs, then any added MACs not already present.
                // Adding "" to the remove list drops the empty entries that splitting produces.
                // Example: "A,B", remove B, add C and A gives "A,C".
                List<string> lstn_gateways_new = new List<string>(_np.gateways.Split(new string[] { "," }, StringSplitOptions.None));
                lstn_gateways = lstGetGatewayAddRows();
                List<string> tmp_list = new List<string>();
                if (_pset.ModifyItems.ContainsKey("gateways_remove"))
                {
                    tmp_list = (_pset.ModifyItems["gateways_remove"] as List<DataRow>).Select(i => i.Field<string>("mac")).ToList();
                }
                tmp_list.Add("");
                lstn_gateways = lstn_gateways_new.Except(tmp_list).Union(lstn_gateways).ToList();
                _np.gateways = string.Join(",", lstn_gateways);

                List<string> lstn_ssid_key = new List<string>(_np.ssid_key.Split(new string[] { "," }, StringSplitOptions.None));
                tmp_list = new List<string>();
                // lstn_gateways is reused here to hold the added SSID serials.
                lstn_gateways = lstGetSSIDAddRows();
                if (_pset.ModifyItems.ContainsKey("ssids_remove"))
                {
                    tmp_list = (_pset.ModifyItems["ssids_remove"] as List<DataRow>).Select(i => i["serial"].ToString()).ToList();
                }
                tmp_list.Add("");
                // Same merge as for gateways: Except also removes duplicates among the existing
                // keys, and Union appends only the new ones.
                lstn_gateways = lstn_ssid_key.Except(tmp_list).Union(lstn_gateways).ToList();
                _np.ssid_key = string.Join(",", lstn_gateways);
            }
        }
    }
}
