namespace BelbeTra.Entity
{
    /// <summary>
    /// An agent installation moved to the history (agent_itsetup_history table), with the module file
    /// information and the file columns f1001 to f1200, empty until filled.
    /// </summary>
    public class itsetuplog_history : itsetuplog
    {
    }
}
