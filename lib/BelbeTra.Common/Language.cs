namespace BelbeTra.Common
{
    /// <summary>
    /// The console's language strings under the name some services take them by.
    /// </summary>
    public class Language : BelbeTraLibrary.Languages
    {
        public string GetUserString(string key)
        {
            return getUserString(key);
        }
    }
}
