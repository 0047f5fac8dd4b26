namespace BelbeTra.Entity
{
    public class intel_me_provision_detail
    {
        public string serial { get; set; }
        public string send_status { get; set; }
        public string send_msg { get; set; }
        public string provision_status { get; set; }
        public string computername { get; set; }
        public string provision_key { get; set; }
        public string belbetra_serial { get; set; }
    }
}
