namespace BelbeTra.Entity
{
    /// <summary>
    /// A program's use moved to the history (appusage_history table). mLng holds the strings of the
    /// search that read it.
    /// </summary>
    public class appusage_history : appusage
    {
    }
}
