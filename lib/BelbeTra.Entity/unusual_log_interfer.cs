namespace BelbeTra.Entity
{
    /// <summary>
    /// An interference with the agent (unusual_log joined with unusual_log_interfer): the registry
    /// value or file touched.
    /// </summary>
    public class unusual_log_interfer : unusual_log
    {
        public string regpath { get; set; }
        public string regname { get; set; }
        public string regdata { get; set; }
        public string filememo { get; set; }
        public string levels { get; set; }
    }

    /// <summary>
    /// An interference moved to history (unusual_log_history with unusual_log_interfer_history).
    /// </summary>
    public class unusual_log_interfer_history : unusual_log_interfer
    {
    }
}
