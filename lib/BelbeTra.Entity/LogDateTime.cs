namespace BelbeTra.Entity
{
    /// <summary>
    /// The date and the time of a yyyyMMddHHmmss text, as the console shows them.
    /// </summary>
    internal static class LogDateTime
    {
        public static string Date(string value)
        {
            if (value == null || value.Length < 8)
            {
                return value ?? string.Empty;
            }
            return value.Substring(0, 4) + "/" + value.Substring(4, 2) + "/" + value.Substring(6, 2);
        }

        public static string Time(string value)
        {
            if (value == null || value.Length < 14)
            {
                return string.Empty;
            }
            return value.Substring(8, 2) + ":" + value.Substring(10, 2) + ":" + value.Substring(12, 2);
        }
    }
}
