/*
 * Holds the nested types of policy_customize_block: numbered enums, constant classes whose values
 * equal their own names and serve as setting keys, the policy_modified change set, small result
 * and key records, and LoadCurrentPolicy. LoadCurrentPolicy replaces the instance's working policy
 * objects and clears its working lists before loading stored settings, so each load starts from a
 * blank state.
 */
using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using System;
using System.Collections.Generic;
using System.Transactions;

namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        /// <summary>
        /// Members take implicit values 0 to 13 in declared order, so inserting or reordering
        /// members shifts every number after that point.
        /// </summary>
        public enum CustomizeBlockType
        {
            MonitorControl,
            DeviceDeny,
            AppDeny,
            UrlDeny,
            FileAudit,
            ScreenCapture,
            EnergySaving,
            FileEncrypt,
            WaterPrint,
            ScrWaterPrint,
            WebUploadBackup,
            Gateways,
            Firewall,
            WebWhiteList
        }

        /// <summary>
        /// policy is 0 and policy_apply is 1.
        /// </summary>
        public enum SaveFrom
        {
            policy,
            policy_apply
        }

        /// <summary>
        /// Paired _add and _remove keys for each device list; every value equals its constant's
        /// name.
        /// </summary>
        public class DeviceDeny
        {
            public const string deny_usb_devices_add = "deny_usb_devices_add";
            public const string deny_usb_devices_remove = "deny_usb_devices_remove";
            public const string portable_devices_add = "portable_devices_add";
            public const string portable_devices_remove = "portable_devices_remove";
            public const string NicWhite_devices_add = "NicWhite_devices_add";
            public const string NicWhite_devices_remove = "NicWhite_devices_remove";
            public const string DenyPrintApp_devices_add = "DenyPrintApp_devices_add";
            public const string DenyPrintApp_devices_remove = "DenyPrintApp_devices_remove";
        }

        public class Const_ScrWaterMakr
        {
            public const string src_watermark_enable = "src_watermark_enable";
            public const string FullScreen = "FullScreen";
            public const string cem_ceFullFill = "cem_ceFullFill";
            public const string cem_type = "cem_type";
            public const string cem_pic_start_x = "cem_pic_start_x";
            public const string cem_pic_start_y = "cem_pic_start_y";
            public const string cem_watermark_text = "cem_watermark_text";
            public const string cem_scr_watermark_Font = "cem_scr_watermark_Font";
            public const string cem_font_size = "cem_font_size";
            public const string cem_text_color = "cem_text_color";
            public const string cem_text_start_x = "cem_text_start_x";
            public const string cem_text_start_y = "cem_text_start_y";
            public const string cem_text_rotation = "cem_text_rotation";
            public const string cem_transparency = "cem_transparency";
            public const string cem_horizontal_spacing = "cem_horizontal_spacing";
            public const string cem_vertical_spacing = "cem_vertical_spacing";
            public const string SrcWaterMarkAppAdd = "SrcWaterMarkAppAdd";
            public const string SrcWaterMarkAppRemove = "SrcWaterMarkAppRemove";
        }

        public class Const_WebUploadBackup
        {
            public const string web_upload_backup_enable = "web_upload_backup_enable";
            public const string cem_BackupPath = "cem_BackupPath";
            public const string cem_AvaiableLimit = "cem_AvaiableLimit";
            public const string cem_WebUploadBackupWhiteEnable = "cem_WebUploadBackupWhiteEnable";
            public const string cem_AccInfo = "cem_AccInfo";
            public const string cem_WhiteList_Add = "cem_WhiteList_Add";
            public const string cem_WhiteList_Remove = "cem_WhiteList_Remove";
        }

        /// <summary>
        /// Only policy and ModifyItems are set by the constructor; each list stays null until a
        /// caller assigns it.
        /// </summary>
        public class policy_modified
        {
            public policy policy
            {
                get;
                set;
            }

            public List<policy_audit_files_detail> lst_policy_audit_files_detail
            {
                get;
                set;
            }

            public List<policy_deny_app> lst_policy_deny_app
            {
                get;
                set;
            }

            public List<policy_screencapture_app> lst_policy_screencapture_app
            {
                get;
                set;
            }

            public List<policy_usb_devices> lst_policy_usb_devices
            {
                get;
                set;
            }

            public List<policy_url> lst_policy_url
            {
                get;
                set;
            }

            public List<policy_ssid> lst_policy_ssid
            {
                get;
                set;
            }

            public List<ssid> lst_ssid
            {
                get;
                set;
            }

            //用以记录哪些属性被修改了
            public Dictionary<string, object> ModifyItems
            {
                get;
                set;
            }

            public policy_modified()
            {
                // A fresh GUID key makes each new change set start with its own policy key rather
                // than an empty one.
                this.policy = BelbeTra.Entity.Model.policy.Createpolicy(System.Guid.NewGuid().ToString());
                this.policy.CheckDefaultValue();

                this.ModifyItems = new Dictionary<string, object>();
            }
        }

        public class Pinfo
        {
            public string serial { get; set; }

            public string policy_name { get; set; }

            public int CountAfterAdd { get; set; }
        }

        public class PolicyAndItemKey
        {
            public string policy_key { get; set; }

            public string item_key { get; set; }

            /// <summary>
            /// Starts both keys as empty strings instead of null.
            /// </summary>
            public PolicyAndItemKey()
            {
                this.policy_key = string.Empty;
                this.item_key = string.Empty;
            }
        }

        /// <summary>
        /// A value type, so assigning or passing it copies both strings.
        /// </summary>
        public struct ItemKeys
        {
            public string item_key { get; set; }

            public string deny_type { get; set; }
        }

        /// <summary>
        /// The fallback key is used only to load settings; _np, _psw and _pwub keep the original
        /// policy_key. Example: policy_key "" and defaultPolicyKey "D" give objects keyed "",
        /// filled from "D". When both are empty, nothing is loaded and the lists stay cleared.
        /// </summary>
        void LoadCurrentPolicy(string policy_key, string defaultPolicyKey)
        {
            var tmpPolicyKey = policy_key;
            // Only an exact empty string triggers the fallback.
            if (policy_key == string.Empty)
            {
                tmpPolicyKey = defaultPolicyKey;
            }

            this._np = BelbeTra.Entity.Model.policy.Createpolicy(policy_key);
            this._np.CheckDefaultValue();

            this._psw = new policy_src_watermark();
            _psw.policy_key = policy_key;

            this._pwub = new policy_web_upload_backup();
            _pwub.policy_key = policy_key;

            // Cleared so entries from an earlier load on this instance do not carry over into the
            // new one.
            this._lstn_policy_audit_files_detail.Clear();
            this._lstn_policy_deny_app.Clear();
            this._lstn_policy_src_watermark_app.Clear();
            this._lstn_policy_screencapture_app.Clear();
            this._lstn_policy_url.Clear();
            this._lstn_policy_usb_devices.Clear();
            this._lstn_policy_portable_devices.Clear();
            this._lstn_policy_nic_white_list.Clear();
            this._lstn_policy_ssid.Clear();
            this._lstn_policy_gateway.Clear();
            this._lstn_policy_vpn.Clear();

            if (tmpPolicyKey != string.Empty)
            {
                this.LoadPolicySetting(tmpPolicyKey);
            }
        }
    }
}
