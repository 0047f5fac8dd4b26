/*
 * Holds the working state of a policy-customizing service: user and language context, the policy
 * being edited, per-kind lists of policy entries for saving, and an insert template for file-audit
 * entries. The data is kept in fields, and only a few values are exposed through properties, most
 * of them read-only. Nothing here reads or writes a database; other members of the class fill and
 * consume these fields.
 */
using System.Collections.Generic;
using BelbeTra.Entity.Model;
using BelbeTra.Entity;
using BelbeTraLibrary;
using System.Runtime.Serialization.Json;
using System.Resources;
using System.Xml.Serialization;

using BelbeTra.Entity.Pclist;
using System.Transactions;

namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        #region - Variable -

        #region - instance -
        /// <summary>
        /// Starts null and is reachable through pset, whose setter lets callers replace it
        /// wholesale.
        /// </summary>
        private policy_customize_block.policy_modified _pset = null;

        #endregion

        #region - temp for save -
        /// <summary>
        /// Each list holds one kind of policy entry waiting to be saved; none is created here, so
        /// each stays null until it is assigned.
        /// </summary>
        private List<pclist> lst_tmp_belbetra;
        private List<policy> lst_tmp_policy;
        private List<policy_audit_files_detail> lst_tmp_policy_audit_files;
        private List<policy_deny_app> lst_tmp_policy_policy_deny_app;
        private List<policy_screencapture_app> lst_tmp_policy_screencapture_app;
        private List<policy_url> lst_tmp_policy_url;
        private List<policy_usb_devices> lst_tmp_policy_usb_devices;
        private List<policy_portable_devices> lst_tmp_policy_portable_devices;
        private List<policy_nic_white_list> lst_tmp_policy_nic_white_list;
        private List<policy_deny_print_app> lst_tmp_policy_deny_print_app;
        private List<policy_ssid> lst_tmp_policy_ssid;
        private List<policy_gateway> lst_tmp_policy_gateway;
        private List<policy_firewall_rules> lst_tmp_policy_firewall;
        private List<policy_web_upload_whitelist> lst_tmp_policy_webwhitelist;
        private List<policy_water_mark_exception> lst_tmp_policy_water_mark_exception;
        private List<policy_src_watermark> lst_tmp_policy_src_watermark;
        private List< scr_watermark_app> lst_tmp_policy_src_watermark_app;
        private List<policy_web_upload_backup> lst_tmp_policy_web_upload_backup;
        private List<web_upload_backup_whitelist> lst_tmp_policy_web_upload_backup_whitelist;


        #endregion

        /// <summary>
        /// These current-record fields start null, so code reading them must run after they are
        /// assigned.
        /// </summary>
        private policy _np = null;
        private policy_src_watermark _psw = null;
        private policy_web_upload_backup _pwub = null;
        /// <summary>
        /// The VALUES clause lists one placeholder per column, each giving the column name and its
        /// nvarchar size: one-character flags such as include_sub_folder use nvarchar(1), and paths
        /// and credentials use nvarchar(255).
        /// </summary>
        public const string policy_audit_files_detail_insert_sql = @"INSERT INTO policy_audit_files_detail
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


        public string userKey { get; set; }
        public string userID { get; set; }
        public SaveFrom saveFrom { get; set; }
        public Languages lng { get; set; }
        /// <summary>
        /// This property is private, so the customize-block type can be read or changed only inside
        /// this class.
        /// </summary>
        private CustomizeBlockType _customizeBlockType { get; set; }

        /// <summary>
        /// These three properties have no setter, so only code within the class can change what
        /// they return.
        /// </summary>
        public string is_offline_policy
        {
            get { return _is_offline_policy; }
        }

        public Dictionary<string, string> item_keyVSPolicyKeys
        {
            get { return _item_keyVSPolicyKeys; }
        }

        public string DenyType
        {
            get { return _DenyType; }
        }

        /// <summary>
        /// Passes straight through to _pset with no checks, so assigning null is accepted.
        /// </summary>
        public policy_modified pset
        {
            get { return _pset; }
            set { _pset = value; }
        }

        #endregion
    }
}
