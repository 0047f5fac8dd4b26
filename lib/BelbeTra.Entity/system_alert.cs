namespace BelbeTra.Entity
{
    public class system_alert
    {
        public string system_alert_key { get; set; }
    }
}
