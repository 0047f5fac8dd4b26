namespace BelbeTraLibrary.Security
{
    /// <summary>
    /// The library's name for BelbeTraSystem.Security.Cryptography.
    /// </summary>
    public class Cryptography
    {
        public static string Hash(string source)
        {
            return BelbeTraSystem.Security.Cryptography.Hash(source);
        }

        public string VCtomDecrypt(string encrypted, string key)
        {
            return BelbeTraSystem.Security.Cryptography.VCtomDecrypt(encrypted, key, false);
        }
    }
}
