namespace BelbeTra.Entity
{
    public class policy_ssid
    {
        public string ssid_key { get; set; }
        public string ssid { get; set; }
        public string mac { get; set; }
        public string desc { get; set; }
        public string policy_key { get; set; }
    }
}
