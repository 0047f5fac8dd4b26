namespace BelbeTra.Entity
{
    public class system_send_alert_config
    {
        public string system_alert_key { get; set; }
    }
}
