namespace BelbeTra.Entity
{
    public class MonitorControl
    {
        public string enable_device_deny { get; set; }
        public string enable_appdeny { get; set; }
        public string enable_urldeny { get; set; }
        public string enable_files_audit { get; set; }
        public string enable_capture { get; set; }
        public string enable_energy_saving { get; set; }
        public string enable_file_encrypt { get; set; }
        public string deny_msn_transfer { get; set; }
        public string deny_line_screen_capture { get; set; }
        public string enable_prtscr_deny { get; set; }
        public string water_print_enable { get; set; }
        public string deny_upload_file { get; set; }
        public string deny_upload_file_whitelist { get; set; }
        public string audit_setting_app_usage { get; set; }
        public string audit_setting_url { get; set; }
        public string audit_setting_printer { get; set; }
        public string audit_setting_im { get; set; }
        public string is_gateway_enable { get; set; }
        public string is_firewall_enable { get; set; }
        public string is_storagedeny_hddlow { get; set; }
        public int storagedeny_hddlow_size { get; set; }
        public int storagedeny_hddlow_type { get; set; }
        public string is_auditlog_hddlow { get; set; }
        public int auditlog_hddlow_size { get; set; }
        public int auditlog_hddlow_type { get; set; }
        public string enable_network_flow { get; set; }
        public string skype_deny_screen_share { get; set; }
        public string netshare_deny { get; set; }
        public string enable_recently { get; set; }
        public string enable_green_software { get; set; }
        public string enable_violation_app { get; set; }
        public string enable_violation_url { get; set; }
        public string enable_violation_usb { get; set; }
        public string enable_violation_portable { get; set; }
        public string deny_qq_screen_capture { get; set; }
        public string deny_wechat_screen_capture { get; set; }
        public string qq_deny_screen_share { get; set; }
        public string is_scr_watermark_enable { get; set; }
        public string is_web_upload_backup_enable { get; set; }
        public string wifi_location_control { get; set; }
    }
}
