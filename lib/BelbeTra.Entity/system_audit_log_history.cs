namespace BelbeTra.Entity
{
    /// <summary>
    /// A logon record moved to the history (system_audit_log_history table).
    /// </summary>
    public class system_audit_log_history
    {
        public string system_audit_log_history_key { get; set; }
        public string computer_guid { get; set; }
        public string userid { get; set; }
        public string computer_name { get; set; }
        public string login_id { get; set; }
        public string organization_name { get; set; }
        public string org_key { get; set; }
        public string audit_date { get; set; }
        public string audit_time { get; set; }
        public string ip_address { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
    }
}
