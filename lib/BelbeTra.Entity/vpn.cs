namespace BelbeTra.Entity
{
    /// <summary>
    /// A VPN adapter (vpn table).
    /// </summary>
    public class vpn
    {
        public string serial { get; set; }
        public string adapter { get; set; }
        public string desc { get; set; }
        public string selected { get; set; }
    }
}
