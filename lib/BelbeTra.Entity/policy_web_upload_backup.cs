namespace BelbeTra.Entity
{
    public class policy_web_upload_backup
    {
        public string policy_key { get; set; }
        public string enable { get; set; }
        public string backup_path { get; set; }
        public int available_space_limit { get; set; }
        public string account { get; set; }
        public string password { get; set; }
        public string domain_name { get; set; }
        public string whitelist_enable { get; set; }
    }
}
