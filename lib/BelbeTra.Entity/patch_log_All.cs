namespace BelbeTra.Entity
{
    /// <summary>
    /// A missing patch of a computer: the patch log joined with its detail (patch_log,
    /// patch_log_detail).
    /// </summary>
    public class patch_log_All
    {
        public string patch_log_key { get; set; }
        public string computer_guid { get; set; }
        public string computername { get; set; }
        public string org_key { get; set; }
        public string user_name { get; set; }
        public string custodian { get; set; }
        public string organization { get; set; }
        public string custodian_org { get; set; }
        public int os_type { get; set; }
        public int unpatch_qty { get; set; }
        public string audit_date { get; set; }
        public string audit_time { get; set; }
        public string patch_log_detail_key { get; set; }
        public string patch_name { get; set; }
        public string patch_title { get; set; }
        public string patch_information { get; set; }
        public string patch_download_address { get; set; }
    }
}
