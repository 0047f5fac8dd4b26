namespace BelbeTra.Entity
{
    /// <summary>
    /// An alert rule (system_alert table).
    /// </summary>
    public class system_alert
    {
        public string system_alert_key { get; set; }
        public string alert_type { get; set; }
        public string alert_item { get; set; }
        public string freespace { get; set; }
        public string keywords { get; set; }
        public string other_recipient { get; set; }
    }
}
