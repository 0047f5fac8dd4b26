namespace BelbeTraLibrary.Commons
{
    /// <summary>
    /// Conversions of database values.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// The value's text; null and DBNull give an empty string.
        /// </summary>
        public static string ConvertObjToString(object value)
        {
            return value == null || value == System.DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The value as a number; null, DBNull or text that is no number give the default.
        /// </summary>
        public static long ConvertObjTolong(object value, long defaultValue)
        {
            long result;
            return long.TryParse(ConvertObjToString(value), out result) ? result : defaultValue;
        }
    }
}
