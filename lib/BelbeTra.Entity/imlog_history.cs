namespace BelbeTra.Entity
{
    /// <summary>
    /// A conversation moved to the history (imlog_history table).
    /// </summary>
    public class imlog_history
    {
        public string serial { get; set; }
        public string computer_guid { get; set; }
        public string userid { get; set; }
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string organization_name { get; set; }
        public string org_key { get; set; }
        public string starttime { get; set; }
        public string endtime { get; set; }
        public string records { get; set; }
        public string imname { get; set; }
        public string title { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string belbetra_serial { get; set; }
        public string CHATDATE { get; set; }
        public long TIMEDIFF { get; set; }
    }
}
