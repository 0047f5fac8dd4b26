using System;

namespace BelbeTraSystem
{
    /// <summary>
    /// A failed SQL command of a table gateway; LogTextError writes it to the log.
    /// </summary>
    public class ExecuteSQLCommandException : Exception
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("RollingFile");

        public ExecuteSQLCommandException(string message) : base(message)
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
