namespace BelbeTra.Entity
{
    public class policy_priority
    {
        public string serial { get; set; }
        public string item_key { get; set; }
        public int deny_setting_type { get; set; }
        public string priority_item_key { get; set; }
        public string is_offline_policy { get; set; }
    }
}
