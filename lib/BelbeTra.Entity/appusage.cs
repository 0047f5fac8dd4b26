namespace BelbeTra.Entity
{
    /// <summary>
    /// A program's use on a computer: its run and active seconds (appusage table). mLng holds the
    /// strings of the search that read it.
    /// </summary>
    public class appusage
    {
        public string serial { get; set; }
        public string computer_guid { get; set; }
        public string computer_name { get; set; }
        public string organization_key { get; set; }
        public string userid { get; set; }
        public string organization_name { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string isgreensoftware { get; set; }
        public string loginid { get; set; }
        public string process { get; set; }
        public string process_path { get; set; }
        public string publisher { get; set; }
        public string product { get; set; }
        public string version { get; set; }
        public string windowcaption { get; set; }
        public string description { get; set; }
        public int alltime { get; set; }
        public int activetime { get; set; }
        public string uses_date { get; set; }
        public BelbeTraLibrary.Languages mLng { get; set; }
    }
}
