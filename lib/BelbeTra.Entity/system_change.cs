namespace BelbeTra.Entity
{
    /// <summary>
    /// A change of a computer's hardware or system, recorded by its agent (system_change table).
    /// </summary>
    public class system_change
    {
        public string system_change_key { get; set; }
        public string computer_guid { get; set; }
        public string userid { get; set; }
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string organization_name { get; set; }
        public string change_type { get; set; }
        public string old_resource { get; set; }
        public string new_resource { get; set; }
        public string audit_date { get; set; }
        public string audit_time { get; set; }
        public string is_sent { get; set; }
        public string org_key { get; set; }
        public string belbetra_serial { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string devicename { get; set; }
        public string usbid { get; set; }
    }
}
