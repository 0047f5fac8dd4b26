namespace BelbeTra.Entity
{
    /// <summary>
    /// A violation by an external device (violation_log joined with violation_log_device).
    /// </summary>
    public class violation_log_device : violation_log
    {
        public string devicename { get; set; }
        public string id { get; set; }
        public string drive { get; set; }
    }

    /// <summary>
    /// A device violation moved to history (violation_log_history with violation_log_device_history).
    /// </summary>
    public class violation_log_device_history : violation_log_device
    {
    }
}
