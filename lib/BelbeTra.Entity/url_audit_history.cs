namespace BelbeTra.Entity
{
    /// <summary>
    /// A visited web page moved to the history (url_audit_history table).
    /// </summary>
    public class url_audit_history
    {
        public string url_audit_history_key { get; set; }
        public string computer_guid { get; set; }
        public string userid { get; set; }
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string organization_name { get; set; }
        public string org_key { get; set; }
        public string change_type { get; set; }
        public string audit_date { get; set; }
        public string audit_time { get; set; }
        public string url_address { get; set; }
        public string url_title { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string browser { get; set; }
        public string browser_version { get; set; }
    }
}
