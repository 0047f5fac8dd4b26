namespace BelbeTra.Entity
{
    /// <summary>
    /// Software installed on or removed from a computer (software_change table).
    /// </summary>
    public class software_change
    {
        public string software_change_key { get; set; }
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
