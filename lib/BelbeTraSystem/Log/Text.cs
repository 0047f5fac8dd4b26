namespace BelbeTraSystem.Log
{
    /// <summary>
    /// The console's text log.
    /// </summary>
    public static class Text
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("RollingFile");

        public static void ITCWriteLog(string message)
        {
            log.Info(message);
        }
    }
}
