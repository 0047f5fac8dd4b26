using System;
using System.Collections.Generic;
using System.IO;

namespace BelbeTraLibrary
{
    /// <summary>
    /// The console's language strings, read once from the strings file shipped with the library
    /// (Languages.txt: one KEY=text a line). A key the file lacks comes back as the key itself.
    /// </summary>
    public class Languages
    {
        private static readonly Lazy<Dictionary<string, string>> strings = new Lazy<Dictionary<string, string>>(Load);

        /// <summary>
        /// The languages object of code that is handed none.
        /// </summary>
        public static Languages mLng = new Languages();

        public Languages()
        {
        }

        /// <summary>
        /// The strings in the user's language; there is one strings file, so every flag reads it.
        /// </summary>
        public Languages(bool userLanguage)
        {
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            using (Stream stream = typeof(Languages).Assembly.GetManifestResourceStream("BelbeTraLibrary.Languages.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && !line.StartsWith("#"))
                    {
                        result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            return result;
        }

        public bool Contains(string key)
        {
            return key != null && strings.Value.ContainsKey(key);
        }

        public string getString(string key)
        {
            string text;
            return key != null && strings.Value.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// The text of the key, or the given text where the strings file lacks the key.
        /// </summary>
        public string getString(string key, string defaultText)
        {
            return Contains(key) ? getString(key) : defaultText;
        }

        public string getUserString(string key)
        {
            return getString(key);
        }

        /// <summary>
        /// The text of the key, or the given text where the strings file lacks the key.
        /// </summary>
        public string getUserString(string key, string defaultText)
        {
            return getString(key, defaultText);
        }
    }
}
