using System.Configuration;

namespace BelbeTraLibrary.Commons
{
    public static class Utility
    {
        /// <summary>
        /// A setting of the host's config file: section "AppSettings" is its appSettings. A missing
        /// setting gives an empty string.
        /// </summary>
        public static string ReadConfig(string section, string key)
        {
            string value = section == "AppSettings" ? ConfigurationManager.AppSettings[key] : null;
            return value ?? string.Empty;
        }
    }
}
