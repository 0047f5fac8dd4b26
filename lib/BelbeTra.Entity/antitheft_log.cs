namespace BelbeTra.Entity
{
    /// <summary>
    /// A location report of a lost computer (table antitheft_log); the webcam picture and the map
    /// are read as _webcamdata and _mapdata.
    /// </summary>
    public class antitheft_log
    {
        public string antitheft_log_key { get; set; }
        public string antitheft_key { get; set; }
        public string computer_guid { get; set; }
        public string audit_datetime { get; set; }
        public string public_ip { get; set; }
        public string private_ip { get; set; }
        public string ap_mac_address { get; set; }
        public string ap_ssid { get; set; }
        public string ap_ss { get; set; }
        public string accuracy { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string _webcamdata { get; set; }
        public string _mapdata { get; set; }
        public string belbetra_serial { get; set; }
    }
}
