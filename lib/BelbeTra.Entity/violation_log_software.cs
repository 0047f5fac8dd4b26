namespace BelbeTra.Entity
{
    /// <summary>
    /// A violation by blocked software (violation_log joined with violation_log_software).
    /// </summary>
    public class violation_log_software : violation_log
    {
        public string software { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string path { get; set; }
    }

    /// <summary>
    /// A software violation moved to history (violation_log_history with violation_log_software_history).
    /// </summary>
    public class violation_log_software_history : violation_log_software
    {
    }
}
