namespace BelbeTra.Entity
{
    /// <summary>
    /// A watermark event (unusual_log joined with unusual_log_watermark): the file concerned.
    /// </summary>
    public class unusual_log_watermark : unusual_log
    {
        public string filename { get; set; }
    }

    /// <summary>
    /// A watermark event moved to history (unusual_log_history with unusual_log_watermark_history).
    /// </summary>
    public class unusual_log_watermark_history : unusual_log_watermark
    {
    }
}
