/*
 * Holds one row of the policy table as a flat set of settable columns: strings for flags and text,
 * and nullable ints for numbers. Createpolicy builds an instance that holds only its serial and
 * leaves every other column null. CheckDefaultValue then walks the properties by reflection and
 * replaces each null with an empty string or 0. Because it overwrites only nulls, it should be
 * called after the wanted values are set; values already present are kept. The class itself checks
 * no column against another and validates nothing.
 */
namespace BelbeTra.Entity.Model
{
    /// <summary>
    /// A policy (policy table): what it denies, audits and captures on the computers or users it is
    /// applied to.
    /// </summary>
    public class policy
    {
        /// <summary>
        /// A new policy with the key.
        /// </summary>
        public static policy Createpolicy(string serial)
        {
            // The object initializer sets only serial, so every other column stays null until it
            // is assigned or CheckDefaultValue fills it.
            return new policy { serial = serial };
        }

        /// <summary>
        /// Puts the empty value in every column that holds none: an empty string, or 0.
        /// </summary>
        public void CheckDefaultValue()
        {
            // GetType() returns the runtime type, so properties that a derived class adds are also
            // visited.
            foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
            {
                // Read-only properties are skipped. A non-nullable value type can never read as
                // null, so only string and int? columns reach the assignment.
                if (property.CanWrite && property.GetValue(this, null) == null)
                {
                    // The boxed int 0 can be assigned to an int? property. For example, a null
                    // apply_by becomes 0 and a null memo becomes "". This works only because each
                    // column here is a string or an int?. A null property of another reference or
                    // nullable type would make SetValue throw an ArgumentException.
                    property.SetValue(this, property.PropertyType == typeof(string) ? (object)string.Empty : 0, null);
                }
            }
        }

        /// <summary>
        /// String columns start as null. After CheckDefaultValue, an unset column reads as "", so
        /// null and empty can no longer be told apart.
        /// </summary>
        public string is_offline_policy { get; set; }
        public string serial { get; set; }
        public string is_customize_policy { get; set; }
        public string is_default { get; set; }
        public string policy_name { get; set; }
        /// <summary>
        /// Nullable int columns become 0 after CheckDefaultValue, so a stored 0 and a missing value
        /// look the same once defaults are applied.
        /// </summary>
        public int? apply_by { get; set; }
        public string gateways { get; set; }
        public string ssid_key { get; set; }
        public string memo { get; set; }
        public string deny_cd { get; set; }
        public string deny_floppy { get; set; }
        public string deny_external { get; set; }
        public string deny_network_hd { get; set; }
        public string deny_cd_attribute { get; set; }
        public string deny_floppy_attribute { get; set; }
        public string deny_external_attribute { get; set; }
        public string deny_network_hd_attribute { get; set; }
        public string deny_communicate_com { get; set; }
        public string deny_communicate_lpt { get; set; }
        public string deny_communicate_ultrared_rays { get; set; }
        public string deny_communicate_usb { get; set; }
        public string deny_ommunicate_blue_tooth { get; set; }
        public string deny_communicate_ms_activesync { get; set; }
        public string deny_modem { get; set; }
        public string deny_wirless { get; set; }
        public string deny_external_nic { get; set; }
        /// <summary>
        /// Allow-time columns are plain strings. Nothing in this class parses or checks their
        /// format.
        /// </summary>
        public string storage_allow_time { get; set; }
        /// <summary>
        /// Deny-mode columns are nullable ints, and no range is enforced here, so any int or null
        /// is accepted.
        /// </summary>
        public int? storage_deny_mode { get; set; }
        public string deny_usb_devices { get; set; }
        public int? software_deny_mode { get; set; }
        public string application_key { get; set; }
        public string software_allow_time { get; set; }
        public string url_key { get; set; }
        public string url_key_always_deny { get; set; }
        public string url_allow_time { get; set; }
        public int? url_deny_mode { get; set; }
        public string enable_files_audit { get; set; }
        public string audit_action_add { get; set; }
        public string audit_action_delete { get; set; }
        public string audit_action_modify { get; set; }
        public string audit_action_rename { get; set; }
        public string enable_data_backup { get; set; }
        public string save_file_path { get; set; }
        public string account { get; set; }
        /// <summary>
        /// Like every other column, this is an unchecked string property that CheckDefaultValue
        /// turns into "" when it is unset.
        /// </summary>
        public string password { get; set; }
        public string domain_name { get; set; }
        public string enable_capture { get; set; }
        public int? capture_range_time { get; set; }
        public int? capture_time { get; set; }
        public int? capture_type { get; set; }
        public int? capture_max_save_space { get; set; }
        public int? capture_space_type { get; set; }
        public string captuer_application_key { get; set; }
        public string enable_energy_saving { get; set; }
        public string enable_screen_saving { get; set; }
        public int? screen_saving_idle_time { get; set; }
        public string enable_power_saving { get; set; }
        public string power_saving_mode { get; set; }
        public int? power_saving_idle_time { get; set; }
        public string enable_alart_message { get; set; }
        public int? alart_message_left_time { get; set; }
        public string audit_setting_app_usage { get; set; }
        public string audit_setting_url { get; set; }
        public string audit_setting_printer { get; set; }
        public string audit_setting_im { get; set; }
        public string deny_msn_transfer { get; set; }
        public string enable_file_encrypt { get; set; }
        public string file_encrypt_expire { get; set; }
        /// <summary>
        /// The day count is independent of the expire column above it. The class does not keep the
        /// two consistent.
        /// </summary>
        public int? file_encrypt_days { get; set; }
        public string enable_device_deny { get; set; }
        public string enable_appdeny { get; set; }
        public string enable_urldeny { get; set; }
        public string enable_prtscr_deny { get; set; }
        public string water_print_enable { get; set; }
        public string water_print_txtrule { get; set; }
        public string water_print_position { get; set; }
        public string deny_upload_file { get; set; }
        public string deny_camera { get; set; }
        public string deny_portable_device { get; set; }
        /// <summary>
        /// The alpha value is stored as given. No range is checked, and an unset value becomes 0
        /// after CheckDefaultValue.
        /// </summary>
        public int? water_mark_alpha { get; set; }
        public string is_storagedeny_hddlow { get; set; }
        public int? storagedeny_hddlow_size { get; set; }
        public int? storagedeny_hddlow_type { get; set; }
        public string is_auditlog_hddlow { get; set; }
        public int? auditlog_hddlow_size { get; set; }
        public int? auditlog_hddlow_type { get; set; }
        public string is_gateway_enable { get; set; }
        public string enable_network_flow { get; set; }
        public string enable_recently { get; set; }
        public string water_mark_fontname { get; set; }
        public int? water_mark_fonsize { get; set; }
        public string skype_deny_screen_share { get; set; }
        public int? capture_image_quality { get; set; }
        public string enable_green_software { get; set; }
        public string netshare_deny { get; set; }
        /// <summary>
        /// Each *_limited column matches a deny_* column above by name only. No code here links the
        /// two or requires one when the other is set.
        /// </summary>
        public string deny_camera_limited { get; set; }
        public string deny_wirless_limited { get; set; }
        public string deny_communicate_ultrared_rays_limited { get; set; }
        public string deny_portable_device_limited { get; set; }
        public string deny_modem_limited { get; set; }
        public string deny_communicate_usb_limited { get; set; }
        public string deny_ommunicate_blue_tooth_limited { get; set; }
        public string deny_external_nic_limited { get; set; }
        public string deny_communicate_lpt_limited { get; set; }
        public string deny_cd_limited { get; set; }
        public string deny_network_hd_limited { get; set; }
        public string deny_floppy_limited { get; set; }
        public string deny_external_limited { get; set; }
        /// <summary>
        /// The start and end of the limited window are kept as strings. Their order and format are
        /// not checked, so an end before the start is accepted.
        /// </summary>
        public string limited_start_time { get; set; }
        public string limited_end_time { get; set; }
        public string is_firewall_enable { get; set; }
        public string deny_line_screen_capture { get; set; }
        public string enable_violation_app { get; set; }
        public string enable_violation_url { get; set; }
        public string enable_violation_usb { get; set; }
        public string enable_violation_portable { get; set; }
        public string deny_qq_screen_capture { get; set; }
        public string deny_wechat_screen_capture { get; set; }
        public string qq_deny_screen_share { get; set; }
        public string deny_upload_file_whitelist { get; set; }
        public string wifi_location_control { get; set; }
        public string item_key { get; set; }
        public string deny_communicate_com_limited { get; set; }
        public string whitelist_key { get; set; }
        public string deny_msn_transfer_mode { get; set; }
        public string deny_print_to_software { get; set; }
        /// <summary>
        /// This is an ordinary string column. Nothing in the class appends to it or updates it when
        /// other properties change.
        /// </summary>
        public string modify_history { get; set; }
    }
}
