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
        /// The value's text; null and DBNull give the default.
        /// </summary>
        public static string ConvertObjToString(this object value, string defaultValue)
        {
            return value == null || value == System.DBNull.Value ? defaultValue : value.ToString();
        }

        /// <summary>
        /// The value as a number; null, DBNull or text that is no number give the default.
        /// </summary>
        public static int ConvertObjToInt(object value, int defaultValue)
        {
            int result;
            return int.TryParse(ConvertObjToString(value), out result) ? result : defaultValue;
        }

        /// <summary>
        /// The row's value of the column as text; DBNull or a missing column give the default.
        /// </summary>
        public static string FieldValueToString(System.Data.DataRow row, string column, string defaultValue)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? row[column].ToString() : defaultValue;
        }

        /// <summary>
        /// The row's value of the column as a number; DBNull, a missing column or text that is no
        /// number give the default.
        /// </summary>
        public static int FieldValueToInt(System.Data.DataRow row, string column, int defaultValue)
        {
            int result;
            return int.TryParse(FieldValueToString(row, column, null), out result) ? result : defaultValue;
        }

        /// <summary>
        /// The value as a number; null, DBNull or text that is no number give the default.
        /// </summary>
        public static long ConvertObjTolong(object value, long defaultValue)
        {
            long result;
            return long.TryParse(ConvertObjToString(value), out result) ? result : defaultValue;
        }

        /// <summary>
        /// The moment that the text gives: the database's yyyyMMddHHmmss or yyyyMMdd layout, or any
        /// layout that System.Convert reads.
        /// </summary>
        public static System.DateTime ToDateTime(string value)
        {
            System.DateTime result;
            if (value != null && System.DateTime.TryParseExact(value.Trim(), new[] { "yyyyMMddHHmmss", "yyyyMMdd" },
                System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result))
            {
                return result;
            }
            return System.Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
