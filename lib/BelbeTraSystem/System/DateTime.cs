using BelbeTraSystem.Enum;

namespace BelbeTraSystem.System
{
    /// <summary>
    /// Dates and times as the database keeps them: yyyyMMdd and HHmmss text.
    /// </summary>
    public static class DateTime
    {
        /// <summary>
        /// yyyyMMdd as yyyy/MM/dd, or HHmmss as HH:mm:ss; text of another length comes back as it is.
        /// </summary>
        public static string toDateTimeStringFromString(string value, dateTimeType type)
        {
            if (type == dateTimeType.date && value != null && value.Length == 8)
            {
                return value.Substring(0, 4) + "/" + value.Substring(4, 2) + "/" + value.Substring(6, 2);
            }
            if (type == dateTimeType.time && value != null && value.Length == 6)
            {
                return value.Substring(0, 2) + ":" + value.Substring(2, 2) + ":" + value.Substring(4, 2);
            }
            return value;
        }

        /// <summary>
        /// The present moment as yyyyMMddHHmmss.
        /// </summary>
        public static string NowToString()
        {
            return global::System.DateTime.Now.ToString("yyyyMMddHHmmss", global::System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// yyyyMMddHHmmss split into its date (yyyyMMdd) and time (HHmmss) parts.
        /// </summary>
        public static Struct.CustomDateTime getCustDateTimeString(string value)
        {
            return new Struct.CustomDateTime { Date = value.Substring(0, 8), Time = value.Substring(8, 6) };
        }
    }
}
