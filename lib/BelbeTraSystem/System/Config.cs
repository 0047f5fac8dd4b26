using System.Configuration;

namespace BelbeTraSystem.System
{
    /// <summary>
    /// Reads settings from the host's configuration file (appSettings).
    /// </summary>
    public class Config
    {
        /// <summary>
        /// The setting's value, or an empty string when the setting is missing.
        /// </summary>
        public string getApplicationConfigSection(string name)
        {
            return ConfigurationManager.AppSettings[name] ?? string.Empty;
        }
    }
}
