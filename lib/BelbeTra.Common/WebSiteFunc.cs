namespace BelbeTra.Common
{
    /// <summary>
    /// The console's name for the conversions of BelbeTraLibrary.Commons.Convert.
    /// </summary>
    public static class WebSiteFunc
    {
        public static string ConvertObjToString(object value)
        {
            return BelbeTraLibrary.Commons.Convert.ConvertObjToString(value);
        }

        public static string ConvertObjToString(object value, string defaultValue)
        {
            return BelbeTraLibrary.Commons.Convert.ConvertObjToString(value, defaultValue);
        }

        public static int ConvertObjToInt(object value, int defaultValue)
        {
            return BelbeTraLibrary.Commons.Convert.ConvertObjToInt(value, defaultValue);
        }
    }
}
