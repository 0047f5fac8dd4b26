namespace BelbeTra.Entity.PolicyEntities
{
    public class FirewallClass
    {
        public string policy_key { get; set; }
        public string is_firewall_enable { get; set; }
    }
}
