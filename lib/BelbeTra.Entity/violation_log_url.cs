namespace BelbeTra.Entity
{
    /// <summary>
    /// A violation by a blocked web address (violation_log joined with violation_log_url).
    /// </summary>
    public class violation_log_url : violation_log
    {
        public string url_address { get; set; }
        public string url_title { get; set; }
        public string browser { get; set; }
        public string browser_version { get; set; }
    }

    /// <summary>
    /// A URL violation moved to history (violation_log_history with violation_log_url_history).
    /// </summary>
    public class violation_log_url_history : violation_log_url
    {
    }
}
