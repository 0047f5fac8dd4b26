using System.Configuration;
using System.Reflection;

namespace BelbeTraLibrary.Commons
{
    public static class Utility
    {
        /// <summary>
        /// The customer build in force, from the CustomID setting; none when it is missing.
        /// </summary>
        public static Enums.CustomID CustomID
        {
            get
            {
                Enums.CustomID id;
                return System.Enum.TryParse(ReadConfig("AppSettings", "CustomID"), out id) ? id : default(Enums.CustomID);
            }
        }

        /// <summary>
        /// A setting of the host's config file: section "AppSettings" is its appSettings. A missing
        /// setting gives an empty string.
        /// </summary>
        public static string ReadConfig(string section, string key)
        {
            string value = section == "AppSettings" ? ConfigurationManager.AppSettings[key] : null;
            return value ?? string.Empty;
        }

        /// <summary>
        /// Sets the property of the item to the value, converted to the property's type; DBNull sets nothing.
        /// </summary>
        public static void SetPropertyInfoValue(PropertyInfo property, object item, object value)
        {
            if (value != null && value != System.DBNull.Value && property.CanWrite)
            {
                property.SetValue(item, BelbeTraSystem.Data.DataAccessLayer.ToType(value, property.PropertyType), null);
            }
        }
    }
}
