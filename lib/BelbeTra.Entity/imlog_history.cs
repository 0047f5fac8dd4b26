namespace BelbeTra.Entity
{
    /// <summary>
    /// A conversation moved to the history (imlog_history table).
    /// </summary>
    public class imlog_history : imlog
    {
    }
}
