using System;

namespace BelbeTraSystem
{
    /// <summary>
    /// A failure of the data layer that LogTextError writes to the log.
    /// </summary>
    public class BaseException : Exception
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("RollingFile");

        public BaseException(string message) : base(message)
        {
        }

        public void LogTextError()
        {
            log.Error(Message);
        }

        public void LogTextError(Exception cause)
        {
            log.Error(Message, cause);
        }
    }
}
