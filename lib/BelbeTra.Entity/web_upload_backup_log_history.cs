namespace BelbeTra.Entity
{
    /// <summary>
    /// A backed-up web upload moved to the history (web_upload_backup_log_history table);
    /// fileextension is the extension of its file path.
    /// </summary>
    public class web_upload_backup_log_history : web_upload_backup_log
    {
    }
}
