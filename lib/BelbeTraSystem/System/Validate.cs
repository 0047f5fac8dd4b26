namespace BelbeTraSystem.System
{
    public static class Validate
    {
        public static bool isNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The value made safe to stand inside a quoted SQL literal: single quotes doubled.
        /// </summary>
        public static string getDBString(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
