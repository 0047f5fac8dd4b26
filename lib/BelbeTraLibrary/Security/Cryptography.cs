namespace BelbeTraLibrary.Security
{
    /// <summary>
    /// The library's name for BelbeTraSystem.Security.Cryptography.
    /// </summary>
    public static class Cryptography
    {
        public static string Hash(string source)
        {
            return BelbeTraSystem.Security.Cryptography.Hash(source);
        }
    }
}
