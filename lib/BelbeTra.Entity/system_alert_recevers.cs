namespace BelbeTra.Entity
{
    public class system_alert_recevers
    {
        public string org_key { get; set; }
        public string system_alert_key { get; set; }
        public string system_alert_recevers_key { get; set; }
        public string users_key { get; set; }
    }
}
