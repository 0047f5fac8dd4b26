namespace BelbeTra.Entity
{
    /// <summary>
    /// A software change moved to the history (software_change_history table).
    /// </summary>
    public class software_change_history
    {
        public string software_change_history_key { get; set; }
        public string computer_guid { get; set; }
        public string userid { get; set; }
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string organization_name { get; set; }
        public string change_type { get; set; }
        public string software_name { get; set; }
        public string change_date { get; set; }
        public string change_time { get; set; }
        public string org_key { get; set; }
        public string belbetra_serial { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
    }
}
