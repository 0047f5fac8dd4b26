namespace BelbeTra.Entity
{
    /// <summary>
    /// An unusual device event (unusual_log joined with unusual_log_device).
    /// </summary>
    public class unusual_log_device : unusual_log
    {
        public string devicename { get; set; }
        public string deviceid { get; set; }
    }

    /// <summary>
    /// An unusual device event moved to history (unusual_log_history with unusual_log_device_history).
    /// </summary>
    public class unusual_log_device_history : unusual_log_device
    {
    }
}
