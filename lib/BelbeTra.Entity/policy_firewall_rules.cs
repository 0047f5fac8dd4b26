namespace BelbeTra.Entity
{
    /// <summary>
    /// A firewall rule as a policy holds it (policy_firewall_rules table), with the policy's key and
    /// whether the rule is picked in the list being saved.
    /// </summary>
    public class policy_firewall_rules : firewall_rules
    {
        public string selected { get; set; }
        public string policy_key { get; set; }
    }
}
