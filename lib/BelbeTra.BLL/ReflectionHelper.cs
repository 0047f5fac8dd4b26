namespace BelbeTra.BLL
{
    /// <summary>
    /// The services' short name for BelbeTraSystem.System.ReflectionHelper.
    /// </summary>
    public static class ReflectionHelper
    {
        public static void WriteSpendTimeWithMethod(double spent)
        {
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(spent);
        }

        public static void WriteTraceMessageWithMethod(string message)
        {
            BelbeTraSystem.System.ReflectionHelper.WriteTraceMessageWithMethod(message);
        }
    }
}
