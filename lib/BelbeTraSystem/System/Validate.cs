namespace BelbeTraSystem.System
{
    public static class Validate
    {
        /// <summary>
        /// The text, or an empty string for null.
        /// </summary>
        public static string getString(string value)
        {
            return value ?? string.Empty;
        }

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
