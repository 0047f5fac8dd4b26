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
    }
}
