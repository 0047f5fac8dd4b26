namespace BelbeTraSystem.Generic
{
    /// <summary>
    /// The account that reaches a backup share: user, password and domain, empty until set.
    /// </summary>
    public class AccInfo
    {
        public string account = string.Empty;
        public string password = string.Empty;
        public string domain_name = string.Empty;
    }
}
