using System.Diagnostics;

namespace BelbeTraSystem.System
{
    /// <summary>
    /// Writes timings and trace messages to the log under the name of the method that calls.
    /// </summary>
    public static class ReflectionHelper
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("RollingFile");

        public static void WriteSpendTimeWithMethod(double spent)
        {
            log.Debug(string.Format("{0}: {1}", CallerName(), spent));
        }

        public static void WriteTraceMessageWithMethod(string message)
        {
            log.Debug(string.Format("{0}: {1}", CallerName(), message));
        }

        private static string CallerName()
        {
            global::System.Reflection.MethodBase method = new StackFrame(2).GetMethod();
            return method == null ? string.Empty : method.DeclaringType + "." + method.Name;
        }
    }
}
