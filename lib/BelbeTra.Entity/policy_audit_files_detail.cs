namespace BelbeTra.Entity
{
    public class policy_audit_files_detail
    {
        public string scan_path { get; set; }
        public string scan_conditions { get; set; }
        public string include_sub_folder { get; set; }
        public string audit_action_add { get; set; }
        public string audit_action_delete { get; set; }
        public string audit_action_modify { get; set; }
        public string audit_action_rename { get; set; }
        public string audit_action_read { get; set; }
        public string enable_data_backup { get; set; }
        public string save_file_path { get; set; }
        public string account { get; set; }
        public string password { get; set; }
        public string domain_name { get; set; }
        public string policy_key { get; set; }
    }
}
