namespace BelbeTra.Entity
{
    /// <summary>
    /// A print record moved to the history (print_log_history table).
    /// </summary>
    public class print_log_history
    {
        public string print_log_history_key { get; set; }
        public string computer_guid { get; set; }
        public string computer_name { get; set; }
        public string printer_name { get; set; }
        public string owner { get; set; }
        public string doc_title { get; set; }
        public int total_pages { get; set; }
        public string print_time { get; set; }
        public string org_key { get; set; }
        public string organization_name { get; set; }
        public string belbetra_serial { get; set; }
        public string userid { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
    }
}
