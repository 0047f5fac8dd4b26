namespace BelbeTra.Entity
{
    /// <summary>
    /// A conversation of an instant messenger on a computer (imlog table); CHATDATE and TIMEDIFF
    /// are the last start and the seconds summed over the conversations a search groups.
    /// </summary>
    public class imlog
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
