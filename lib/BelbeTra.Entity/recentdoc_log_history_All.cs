namespace BelbeTra.Entity
{
    /// <summary>
    /// A recently opened document of a computer's history, with the computer's name
    /// (recentlylog_history joined with belbetra).
    /// </summary>
    public class recentdoc_log_history_All
    {
        public string recentdoc_log_history_key { get; set; }
        public string computer_guid { get; set; }
        public string computer_name { get; set; }
        public string org_key { get; set; }
        public string userid { get; set; }
        public string custodian { get; set; }
        public string organization_name { get; set; }
        public string custodian_org { get; set; }
        public string loginid { get; set; }
        public string filename { get; set; }
        public string filetime { get; set; }
        public string computername { get; set; }
    }
}
