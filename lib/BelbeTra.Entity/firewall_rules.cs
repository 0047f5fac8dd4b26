using System;

namespace BelbeTra.Entity
{
    public interface Ifirewall_rules
    {
        Guid serial { get; set; }
        string name { get; set; }
        string grouping { get; set; }
        string protocol { get; set; }
        string local_ports { get; set; }
        string remote_ports { get; set; }
        string local_addresses { get; set; }
        string remote_addresses { get; set; }
        string direction { get; set; }
        string action { get; set; }
        string profile_domain { get; set; }
        string profile_private { get; set; }
        string profile_public { get; set; }
        string profile { get; set; }
        string interface_types { get; set; }
        string is_template { get; set; }
    }

    /// <summary>
    /// A firewall rule (firewall_rules table); profile is the profiles in force, as words.
    /// </summary>
    public class firewall_rules : Ifirewall_rules
    {
        public Guid serial { get; set; }
        public string name { get; set; }
        public string grouping { get; set; }
        public string protocol { get; set; }
        public string local_ports { get; set; }
        public string remote_ports { get; set; }
        public string local_addresses { get; set; }
        public string remote_addresses { get; set; }
        public string direction { get; set; }
        public string action { get; set; }
        public string profile_domain { get; set; }
        public string profile_private { get; set; }
        public string profile_public { get; set; }
        public string profile { get; set; }
        public string interface_types { get; set; }
        public string is_template { get; set; }
    }
}
