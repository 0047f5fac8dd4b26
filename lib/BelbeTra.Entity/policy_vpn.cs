namespace BelbeTra.Entity
{
    public class policy_vpn
    {
        public string vpn_key { get; set; }
        public string policy_key { get; set; }
        public string serial { get; set; }
    }
}
