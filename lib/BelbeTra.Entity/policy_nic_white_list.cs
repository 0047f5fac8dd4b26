namespace BelbeTra.Entity
{
    public class policy_nic_white_list
    {
        public string whitelist_key { get; set; }
        public string policy_key { get; set; }
        public string serial { get; set; }
    }
}
