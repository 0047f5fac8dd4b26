namespace BelbeTraLibrary
{
    /// <summary>
    /// Writes diagnostic lines to the log.
    /// </summary>
    public static class Diagnostics
    {
        /// <summary>
        /// Writes how long the method has run since start.
        /// </summary>
        public static void TraceTime(string source, string method, System.DateTime start, bool always = false)
        {
            log4net.LogManager.GetLogger(source).Debug(string.Format("{0}: {1} ms", method, (System.DateTime.Now - start).TotalMilliseconds));
        }

        public static void WriteLine(string source, string method, string message)
        {
            log4net.LogManager.GetLogger(source).Error(string.Format("{0}: {1}", method, message));
        }
    }
}
