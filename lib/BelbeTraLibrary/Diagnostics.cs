namespace BelbeTraLibrary
{
    /// <summary>
    /// Writes diagnostic lines to the log.
    /// </summary>
    public static class Diagnostics
    {
        public static void WriteLine(string source, string method, string message)
        {
            log4net.LogManager.GetLogger(source).Error(string.Format("{0}: {1}", method, message));
        }
    }
}
