/*
 * Holds the per-instance state and SQL text templates for a policy-customization service. Lists of
 * policy child-entity types all begin empty. A dictionary from item keys to policy keys, an
 * offline flag and a deny-type string are filled in by the constructor from its arguments. The SQL
 * strings are one UPDATE and one INSERT on the policy table, plus single-row INSERTs into
 * per-policy link tables such as deny apps, URLs, USB devices, SSIDs, gateways, firewall rules and
 * watermark exceptions. Two placeholder styles appear: SSMS template parameters written as <name,
 * type,> and composite-format slots such as {0} as used by string.Format, and the text is valid
 * T-SQL only once they are replaced.
 */
using System.Collections.Generic;
using BelbeTra.Entity.PolicyEntities;
using BelbeTra.Entity.Model;
using BelbeTra.Entity;
using System.Transactions;
using System.Data.SqlClient;
namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        #region lstn
        /// <summary>
        /// Holds policy_vpn entries separately from _lstn_policy_vpn below, which has the same
        /// element type. Like every list field here, it starts as an empty, non-null list of its
        /// own per instance, so it can be added to or enumerated without a null check.
        /// </summary>
        private List<policy_vpn> lst_tmp_policy_vpn = new List<policy_vpn>();
        private List<policy_src_watermark> _lstn_policy_src_watermark = new List<policy_src_watermark>();
        private List<scr_watermark_app> _lstn_policy_src_watermark_app = new List<scr_watermark_app>();
        private List<policy_web_upload_backup> _lstn_policy_web_upload_backup = new List<policy_web_upload_backup>();
        private List<web_upload_backup_whitelist> _lstn_policy_web_upload_backup_whitelist = new List<web_upload_backup_whitelist>();
        private List<policy_portable_devices> _lstn_policy_portable_devices = new List<policy_portable_devices>();
        private List<policy_nic_white_list> _lstn_policy_nic_white_list = new List<policy_nic_white_list>();
        private List<policy_deny_print_app> _lstn_policy_deny_print_app = new List<policy_deny_print_app>();
        private List<policy_audit_files_detail> _lstn_policy_audit_files_detail = new List<policy_audit_files_detail>();
        private List<policy_deny_app> _lstn_policy_deny_app = new List<policy_deny_app>();
        /// <summary>
        /// Has the same element type as _lstn_policy_deny_app but is a distinct list object, so
        /// entries added to one never appear in the other.
        /// </summary>
        private List<policy_deny_app> _lstn_policy_deny_app1 = new List<policy_deny_app>();
        private List<application_inheritance_group1> _lstn_application_inheritance_group = new List<application_inheritance_group1>();

        private List<policy_screencapture_app> _lstn_policy_screencapture_app = new List<policy_screencapture_app>();
        private List<policy_usb_devices> _lstn_policy_usb_devices = new List<policy_usb_devices>();
        private List<policy_url> _lstn_policy_url = new List<policy_url>();
        private List<policy_ssid> _lstn_policy_ssid = new List<policy_ssid>();
        private List<ssid> _lstn_ssid = new List<ssid>();

        private List<policy_gateway> _lstn_policy_gateway = new List<policy_gateway>();
        private List<policy_vpn> _lstn_policy_vpn = new List<policy_vpn>();



        /// <summary>
        /// Maps item keys to policy keys. The empty dictionary created here is replaced in the
        /// constructor by the caller's own instance, not a copy, so changes made through either
        /// reference are seen by both. A null argument leaves this field null.
        /// </summary>
        private Dictionary<string, string> _item_keyVSPolicyKeys = new Dictionary<string, string>();
        /// <summary>
        /// Kept as a one-character string, matching the char(1) is_offline_policy column in the
        /// policy templates below. The shown constructor overwrites this "N" default and the "0"
        /// default of _DenyType with its arguments.
        /// </summary>
        private string _is_offline_policy = "N";
        /// <summary>
        /// Kept as text rather than a number, and the constructor stores its DenyType argument here
        /// without checking its value.
        /// </summary>
        private string _DenyType = "0";
        #endregion

        #region SQL脚本
        /// <summary>
        /// Rewrites the settable columns of one policy row chosen by serial. Each &lt;name,
        /// type,&gt; parameter names a column and records its SQL type in the middle part, and each
        /// must be replaced by a value before the text runs. modify_history is not in this SET
        /// list, so an update leaves that column as it was, whereas the insert below writes it. A
        /// serial that matches no row changes nothing and raises no error, since an UPDATE that
        /// hits zero rows simply reports zero rows affected.
        /// </summary>
        private string policy_update_sql = @"UPDATE policy
   SET policy_name = <policy_name, ntext,>
      ,memo = <memo, nvarchar(4000),>
      ,deny_cd = <deny_cd, nvarchar(1),>
      ,deny_floppy = <deny_floppy, nvarchar(1),>
      ,deny_external = <deny_external, nvarchar(1),>
      ,deny_network_hd = <deny_network_hd, nvarchar(1),>
      ,deny_cd_attribute = <deny_cd_attribute, nvarchar(10),>
      ,deny_floppy_attribute = <deny_floppy_attribute, nvarchar(10),>
      ,deny_external_attribute = <deny_external_attribute, nvarchar(10),>
      ,deny_network_hd_attribute = <deny_network_hd_attribute, nvarchar(10),>
      ,deny_communicate_com = <deny_communicate_com, nvarchar(1),>
      ,deny_communicate_lpt = <deny_communicate_lpt, nvarchar(1),>
      ,deny_communicate_ultrared_rays = <deny_communicate_ultrared_rays, nvarchar(1),>
      ,deny_communicate_usb = <deny_communicate_usb, nvarchar(1),>
      ,deny_ommunicate_blue_tooth = <deny_ommunicate_blue_tooth, nvarchar(1),>
      ,deny_communicate_ms_activesync = <deny_communicate_ms_activesync, nvarchar(1),>
      ,deny_modem = <deny_modem, nvarchar(1),>
      ,deny_wirless = <deny_wirless, nvarchar(1),>
      ,deny_external_nic = <deny_external_nic, nvarchar(1),>
      ,storage_allow_time = <storage_allow_time, nvarchar(255),>
      ,storage_deny_mode = <storage_deny_mode, int,>
      ,deny_usb_devices = <deny_usb_devices, ntext,>
      ,software_deny_mode = <software_deny_mode, int,>
      ,application_key = <application_key, ntext,>
      ,software_allow_time = <software_allow_time, nvarchar(255),>
      ,url_key = <url_key, ntext,>
      ,url_key_always_deny = <url_key_always_deny, text,>
      ,url_allow_time = <url_allow_time, nvarchar(255),>
      ,url_deny_mode = <url_deny_mode, int,>
      ,enable_files_audit = <enable_files_audit, nvarchar(1),>
      ,audit_action_add = <audit_action_add, nvarchar(1),>
      ,audit_action_delete = <audit_action_delete, nvarchar(1),>
      ,audit_action_modify = <audit_action_modify, nvarchar(1),>
      ,audit_action_rename = <audit_action_rename, nvarchar(1),>
      ,enable_data_backup = <enable_data_backup, nvarchar(1),>
      ,save_file_path = <save_file_path, nvarchar(255),>
      ,account = <account, nvarchar(255),>
      ,password = <password, nvarchar(255),>
      ,domain_name = <domain_name, nvarchar(255),>
      ,enable_capture = <enable_capture, nvarchar(1),>
      ,capture_range_time = <capture_range_time, int,>
      ,capture_time = <capture_time, int,>
      ,capture_type = <capture_type, int,>
      ,capture_max_save_space = <capture_max_save_space, int,>
      ,capture_space_type = <capture_space_type, int,>
      ,captuer_application_key = <captuer_application_key, ntext,>
      ,is_default = <is_default, nvarchar(1),>
      ,enable_energy_saving = <enable_energy_saving, char(1),>
      ,enable_screen_saving = <enable_screen_saving, char(1),>
      ,screen_saving_idle_time = <screen_saving_idle_time, int,>
      ,enable_power_saving = <enable_power_saving, char(1),>
      ,power_saving_mode = <power_saving_mode, varchar(255),>
      ,power_saving_idle_time = <power_saving_idle_time, int,>
      ,enable_alart_message = <enable_alart_message, char(1),>
      ,alart_message_left_time = <alart_message_left_time, int,>
      ,audit_setting_app_usage = <audit_setting_app_usage, char(1),>
      ,audit_setting_url = <audit_setting_url, char(1),>
      ,audit_setting_printer = <audit_setting_printer, char(1),>
      ,audit_setting_im = <audit_setting_im, char(1),>
      ,deny_msn_transfer = <deny_msn_transfer, char(1),>
      ,enable_file_encrypt = <enable_file_encrypt, char(1),>
      ,file_encrypt_expire = <file_encrypt_expire, char(1),>
      ,file_encrypt_days = <file_encrypt_days, int,>
      ,apply_by = <apply_by, int,>
      ,item_key = <item_key, varchar(50),>
      ,is_customize_policy = <is_customize_policy, char(1),>
      ,enable_device_deny = <enable_device_deny, char(1),>
      ,enable_appdeny = <enable_appdeny, char(1),>
      ,enable_urldeny = <enable_urldeny, char(1),>
      ,enable_prtscr_deny = <enable_prtscr_deny, char(1),>
      ,water_print_enable = <water_print_enable, char(1),>
      ,water_print_txtrule = <water_print_txtrule, nvarchar(255),>
      ,water_print_position = <water_print_position, nvarchar(255),>
      ,deny_upload_file = <deny_upload_file, char(1),>
      ,deny_camera = <deny_camera, char(1),>
      ,deny_portable_device = <deny_portable_device, char(1),>
      ,water_mark_alpha = <water_mark_alpha, int,>
      ,is_offline_policy = <is_offline_policy, char(1),>
      ,is_storagedeny_hddlow = <is_storagedeny_hddlow, char(1),>
      ,storagedeny_hddlow_size = <storagedeny_hddlow_size, int,>
      ,storagedeny_hddlow_type = <storagedeny_hddlow_type, int,>
      ,is_auditlog_hddlow = <is_auditlog_hddlow, char(1),>
      ,auditlog_hddlow_size = <auditlog_hddlow_size, int,>
      ,auditlog_hddlow_type = <auditlog_hddlow_type, int,>
      ,is_gateway_enable = <is_gateway_enable, char(1),>
      ,gateways = <gateways, varchar(8000),>
      ,enable_network_flow = <enable_network_flow, char(1),>
      ,enable_recently = <enable_recently, char(1),>
      ,water_mark_fontname = <water_mark_fontname, nvarchar(255),>
      ,water_mark_fonsize = <water_mark_fonsize, int,>
      ,skype_deny_screen_share = <skype_deny_screen_share, char(1),>
      ,capture_image_quality = <capture_image_quality, int,>
      ,enable_green_software = <enable_green_software, char(1),>
      ,netshare_deny = <netshare_deny, char(1),>
      ,ssid_key = <ssid_key, varchar(8000),>
        ,deny_communicate_com_limited = <deny_communicate_com_limited, nvarchar(1),>
        ,deny_camera_limited = <deny_camera_limited, nvarchar(1),>
        ,deny_wirless_limited = <deny_wirless_limited, nvarchar(1),>
        ,deny_communicate_ultrared_rays_limited = <deny_communicate_ultrared_rays_limited, nvarchar(1),>
        ,deny_portable_device_limited = <deny_portable_device_limited, nvarchar(1),>
        ,deny_modem_limited = <deny_modem_limited, nvarchar(1),>
        ,deny_communicate_usb_limited = <deny_communicate_usb_limited, nvarchar(1),>
        ,deny_ommunicate_blue_tooth_limited = <deny_ommunicate_blue_tooth_limited, nvarchar(1),>
        ,deny_external_nic_limited = <deny_external_nic_limited, nvarchar(1),>
        ,deny_communicate_lpt_limited = <deny_communicate_lpt_limited, nvarchar(1),>
        ,deny_cd_limited = <deny_cd_limited, nvarchar(1),>
        ,deny_network_hd_limited = <deny_network_hd_limited, nvarchar(1),>
        ,deny_floppy_limited = <deny_floppy_limited, nvarchar(1),>
        ,deny_external_limited = <deny_external_limited, nvarchar(1),>
        ,limited_start_time = <limited_start_time, nvarchar(14),>
        ,limited_end_time = <limited_end_time, nvarchar(14),>
        ,is_firewall_enable = <is_firewall_enable, char(1),>
        ,deny_line_screen_capture = <deny_line_screen_capture, char(1),>
        ,enable_violation_app = <enable_violation_app, char(1),>
        ,enable_violation_url = <enable_violation_url, char(1),>
        ,enable_violation_usb = <enable_violation_usb, char(1),>
        ,enable_violation_portable = <enable_violation_portable, char(1),>
        ,deny_qq_screen_capture = <deny_qq_screen_capture, char(1),>
        ,deny_wechat_screen_capture = <deny_wechat_screen_capture, char(1),>
        ,qq_deny_screen_share = <qq_deny_screen_share, char(1),>
        ,deny_upload_file_whitelist = <deny_upload_file_whitelist, nvarchar(1),>
        ,[wifi_location_control] = <wifi_location_control, nvarchar(1),>
 WHERE  serial = <serial, nvarchar(50),>";
        /// <summary>
        /// Creates one policy row, including serial and modify_history. The column list and the
        /// VALUES list are paired by position: a column added, removed or moved in one list must be
        /// changed the same way in the other. Otherwise values land in the wrong columns, or the
        /// statement fails because the counts differ. The trailing semicolon inside the string ends
        /// the statement, so further statements can follow it in the same command text.
        /// </summary>
        private string policy_insert_sql = @"INSERT INTO policy
           (serial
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
           ,url_key_always_deny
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
           ,water_print_enable
           ,water_print_txtrule
           ,water_print_position
           ,deny_upload_file
           ,deny_camera
           ,deny_portable_device
           ,water_mark_alpha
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
            ,deny_network_hd_limited
            ,deny_floppy_limited
            ,deny_external_limited
            ,limited_start_time
            ,limited_end_time
            ,is_firewall_enable
            ,deny_line_screen_capture
            ,enable_violation_app
            ,enable_violation_url
            ,enable_violation_usb
            ,enable_violation_portable
            ,modify_history
            ,deny_qq_screen_capture
            ,deny_wechat_screen_capture
            ,qq_deny_screen_share
            ,deny_upload_file_whitelist
            ,wifi_location_control)
     VALUES
           (<serial, nvarchar(50),>
           ,<policy_name, ntext,>
           ,<memo, nvarchar(4000),>
           ,<deny_cd, nvarchar(1),>
           ,<deny_floppy, nvarchar(1),>
           ,<deny_external, nvarchar(1),>
           ,<deny_network_hd, nvarchar(1),>
           ,<deny_cd_attribute, nvarchar(10),>
           ,<deny_floppy_attribute, nvarchar(10),>
           ,<deny_external_attribute, nvarchar(10),>
           ,<deny_network_hd_attribute, nvarchar(10),>
           ,<deny_communicate_com, nvarchar(1),>
           ,<deny_communicate_lpt, nvarchar(1),>
           ,<deny_communicate_ultrared_rays, nvarchar(1),>
           ,<deny_communicate_usb, nvarchar(1),>
           ,<deny_ommunicate_blue_tooth, nvarchar(1),>
           ,<deny_communicate_ms_activesync, nvarchar(1),>
           ,<deny_modem, nvarchar(1),>
           ,<deny_wirless, nvarchar(1),>
           ,<deny_external_nic, nvarchar(1),>
           ,<storage_allow_time, nvarchar(255),>
           ,<storage_deny_mode, int,>
           ,<deny_usb_devices, ntext,>
           ,<software_deny_mode, int,>
           ,<application_key, ntext,>
           ,<software_allow_time, nvarchar(255),>
           ,<url_key, ntext,>
           ,<url_key_always_deny, text,>
           ,<url_allow_time, nvarchar(255),>
           ,<url_deny_mode, int,>
           ,<enable_files_audit, nvarchar(1),>
           ,<audit_action_add, nvarchar(1),>
           ,<audit_action_delete, nvarchar(1),>
           ,<audit_action_modify, nvarchar(1),>
           ,<audit_action_rename, nvarchar(1),>
           ,<enable_data_backup, nvarchar(1),>
           ,<save_file_path, nvarchar(255),>
           ,<account, nvarchar(255),>
           ,<password, nvarchar(255),>
           ,<domain_name, nvarchar(255),>
           ,<enable_capture, nvarchar(1),>
           ,<capture_range_time, int,>
           ,<capture_time, int,>
           ,<capture_type, int,>
           ,<capture_max_save_space, int,>
           ,<capture_space_type, int,>
           ,<captuer_application_key, ntext,>
           ,<is_default, nvarchar(1),>
           ,<enable_energy_saving, char(1),>
           ,<enable_screen_saving, char(1),>
           ,<screen_saving_idle_time, int,>
           ,<enable_power_saving, char(1),>
           ,<power_saving_mode, varchar(255),>
           ,<power_saving_idle_time, int,>
           ,<enable_alart_message, char(1),>
           ,<alart_message_left_time, int,>
           ,<audit_setting_app_usage, char(1),>
           ,<audit_setting_url, char(1),>
           ,<audit_setting_printer, char(1),>
           ,<audit_setting_im, char(1),>
           ,<deny_msn_transfer, char(1),>
           ,<enable_file_encrypt, char(1),>
           ,<file_encrypt_expire, char(1),>
           ,<file_encrypt_days, int,>
           ,<apply_by, int,>
           ,<item_key, varchar(50),>
           ,<is_customize_policy, char(1),>
           ,<enable_device_deny, char(1),>
           ,<enable_appdeny, char(1),>
           ,<enable_urldeny, char(1),>
           ,<enable_prtscr_deny, char(1),>
           ,<water_print_enable, char(1),>
           ,<water_print_txtrule, nvarchar(255),>
           ,<water_print_position, nvarchar(255),>
           ,<deny_upload_file, char(1),>
           ,<deny_camera, char(1),>
           ,<deny_portable_device, char(1),>
           ,<water_mark_alpha, int,>
           ,<is_offline_policy, char(1),>
           ,<is_storagedeny_hddlow, char(1),>
           ,<storagedeny_hddlow_size, int,>
           ,<storagedeny_hddlow_type, int,>
           ,<is_auditlog_hddlow, char(1),>
           ,<auditlog_hddlow_size, int,>
           ,<auditlog_hddlow_type, int,>
           ,<is_gateway_enable, char(1),>
           ,<gateways, varchar(8000),>
           ,<enable_network_flow, char(1),>
           ,<enable_recently, char(1),>
           ,<water_mark_fontname, nvarchar(255),>
           ,<water_mark_fonsize, int,>
           ,<skype_deny_screen_share, char(1),>
           ,<capture_image_quality, int,>
           ,<enable_green_software, char(1),>
           ,<netshare_deny, char(1),>
           ,<ssid_key, varchar(8000),>
            ,<deny_communicate_com_limited, nvarchar(1),>
            ,<deny_camera_limited, nvarchar(1),>
            ,<deny_wirless_limited, nvarchar(1),>
            ,<deny_communicate_ultrared_rays_limited, nvarchar(1),>
            ,<deny_portable_device_limited, nvarchar(1),>
            ,<deny_modem_limited, nvarchar(1),>
            ,<deny_communicate_usb_limited, nvarchar(1),>
            ,<deny_ommunicate_blue_tooth_limited, nvarchar(1),>
            ,<deny_external_nic_limited, nvarchar(1),>
            ,<deny_communicate_lpt_limited, nvarchar(1),>
            ,<deny_cd_limited, nvarchar(1),>
            ,<deny_network_hd_limited, nvarchar(1),>
            ,<deny_floppy_limited, nvarchar(1),>
            ,<deny_external_limited, nvarchar(1),>
            ,<limited_start_time, nvarchar(14),>
            ,<limited_end_time, nvarchar(14),>
            ,<is_firewall_enable, char(1),>
            ,<deny_line_screen_capture, char(1),>
            ,<enable_violation_app, char(1),>
            ,<enable_violation_url, char(1),>
            ,<enable_violation_usb, char(1),>
            ,<enable_violation_portable, char(1),>
            ,<modify_history, ntext,>
            ,<deny_qq_screen_capture, char(1),>
            ,<deny_wechat_screen_capture, char(1),>
            ,<qq_deny_screen_share, char(1),>
            ,<deny_upload_file_whitelist, nvarchar(1),>
            ,<wifi_location_control, nvarchar(1),>);";
        #region
        /// <summary>
        /// One policy_deny_app row linking a policy key to an app key under its own
        /// uniqueidentifier serial. policy_key and app_key are varchar(50), type is a tinyint, so a
        /// substituted type value must fall in 0 to 255, and always_deny is a one-character flag.
        /// </summary>
        private string policy_policy_deny_app_insert_sql = @"INSERT INTO policy_deny_app
           (serial
           ,policy_key
           ,app_key
           ,type
           ,always_deny)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<app_key, varchar(50),>
           ,<type, tinyint,>
           ,<always_deny, char(1),>)";

        /// <summary>
        /// Same shape as the deny-app template but without type or always_deny. Each row is one
        /// policy/app pair with its own serial.
        /// </summary>
        private string policy_policy_screencapture_app_insert_sql = @"INSERT INTO policy_screencapture_app
           (serial
           ,policy_key
           ,app_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<app_key, varchar(50),>)";

        /// <summary>
        /// One row linking a policy to a URL key, with always_deny as a one-character flag in the
        /// same style as the deny-app template.
        /// </summary>
        private string policy_policy_url_insert_sql = @"INSERT INTO policy_url
           (serial
           ,policy_key
           ,url_key
           ,always_deny)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<url_key, varchar(50),>
           ,<always_deny, char(1),>)";

        /// <summary>
        /// One row linking a policy to a USB device key. read_only is a one-character flag stored
        /// per link, so the same device key can carry a different read_only value under different
        /// policies.
        /// </summary>
        private string policy_policy_usb_devices_insert_sql = @"INSERT INTO policy_usb_devices
           (serial
           ,policy_key
           ,usb_key
           ,read_only)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<usb_key, varchar(50),>
           ,<read_only, char(1),>)";

        /// <summary>
        /// One row linking a policy to a portable device key. It has no extra flag columns, so the
        /// row only records the pairing.
        /// </summary>
        private string policy_policy_portable_devices_insert_sql = @"INSERT INTO policy_portable_devices
           (serial
           ,policy_key
           ,portable_devices_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<portable_devices_key, varchar(50),>)";

        /// <summary>
        /// Unlike the other link templates, policy_key and whitelist_key are typed uniqueidentifier
        /// here rather than varchar(50), so substituted values must be valid GUID text or SQL
        /// Server rejects the conversion. The bracketed column names are quoted identifiers and
        /// mean the same as unbracketed ones.
        /// </summary>
        private string policy_policy_nic_white_list_insert_sql = @"INSERT INTO policy_nic_white_list
           ([serial]
           ,[policy_key]
           ,[whitelist_key])
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, uniqueidentifier,>
           ,<whitelist_key, uniqueidentifier,>)";

        /// <summary>
        /// Besides ssid_key, the row stores the SSID name and MAC text directly as varchar(255)
        /// columns, so the link row carries those values itself and is not only a pair of keys.
        /// </summary>
        private string policy_policy_ssid_insert_sql = @"INSERT INTO policy_ssid
           (serial
           ,policy_key
           ,ssid
           ,mac
           ,ssid_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<ssid, varchar(255),>
           ,<mac, varchar(255),>
           ,<ssid_key, varchar(50),>)";

        /// <summary>
        /// Mixes both placeholder styles: serial is the composite-format slot {0}, while the other
        /// values are template parameters. {0} sits bare in the VALUES list, so whatever is
        /// formatted into it must already be a complete SQL expression, with any quotes it needs.
        /// desc is bracketed because DESC is a reserved word in T-SQL, and without the brackets the
        /// column list would not parse.
        /// </summary>
        private string policy_policy_gateway_insert_sql = @"INSERT INTO policy_gateway
                               (serial
                               ,policy_key
                               ,mac
                               ,[desc]
                               ,gateway_key)
                         VALUES
                               ({0}
                               ,<policy_key, varchar(50),>
                               ,<mac, varchar(255),>
                               ,<desc, ntext,>
                               ,<gateway_key, nvarchar(50),>);";
        #endregion

        /// <summary>
        /// Uses only composite-format slots. {1} sits inside N'...', so it becomes an nvarchar
        /// literal, and any single quote in that value has to be doubled to stay inside the
        /// literal. {0} and {2} are bare, so their text must already be valid SQL expressions. For
        /// example, formatting with a policy key abc yields ,N'abc' as the second value.
        /// </summary>
        private string policy_policy_firewall_insert_sql = @"INSERT INTO policy_firewall_rules
           (serial
           ,policy_key
           ,firewall_rules_key)
     VALUES
           ({0}
           ,N'{1}'
           ,{2});";

        /// <summary>
        /// Here both {1} and {2} are wrapped as N'...' literals, unlike the firewall template where
        /// only the policy key is. Only {0}, the serial, is placed bare.
        /// </summary>
        private string policy_policy_web_upload_whitelist_insert_sql = @"INSERT INTO policy_web_upload_whitelist
           (serial
           ,policy_key
           ,whitelist_key)
     VALUES
           ({0}
           ,N'{1}'
           ,N'{2}');";
        /// <summary>
        /// All three slots are bare, including the policy key, so each argument must carry its own
        /// quoting when it stands for a string value. The newline at the start of the verbatim
        /// string is part of the text and is only whitespace to SQL Server.
        /// </summary>
        private string policy_water_mark_exception_insert_sql = @"
INSERT INTO policy_water_mark_exception(serial,policy_key,water_mark_exception_key) VALUES ({0},{1},{2});";

        /// <summary>
        /// Every slot after the serial, including deny_mode, is emitted inside an N'...' literal.
        /// SQL Server therefore receives text for deny_mode and converts it to the column's type
        /// when it can, failing the insert when it cannot.
        /// </summary>
        private string policy_deny_im_transfer_insert_sql = @"INSERT INTO policy_deny_im_transfer
           (serial
           ,policy_key
           ,im_name
           ,deny_mode)
     VALUES
           ({0}
           ,N'{1}'
           ,N'{2}'
           ,N'{3}');";
        #endregion

        /// <summary>
        /// Captures the settings the instance needs for later work: the deny-type and offline
        /// strings, the item-key to policy-key map, the customize block type and the user ID.
        /// Nothing is validated here, so null or unexpected values are stored as given and only
        /// surface when other members use them.
        /// </summary>
        public policy_customize_block(string DenyType,
            string is_offline_policy, Dictionary<string, string> itemKeyVsPolicyKeyVsPolicyKeys, CustomizeBlockType customizeBlockType, string userID)
        {
            _customizeBlockType = customizeBlockType;
            _item_keyVSPolicyKeys = itemKeyVsPolicyKeyVsPolicyKeys;
            _DenyType = DenyType;
            _is_offline_policy = is_offline_policy;
            // Each instance starts with its own new policy_modified in _pset, so nothing recorded
            // in it carries over from another instance.
            _pset = new policy_modified();
            // this. is required because the parameter has the same name as the member it sets.
            // Without it, the assignment would write the parameter to itself and leave the member
            // unchanged.
            this.userID = userID;
        }




    }
}
