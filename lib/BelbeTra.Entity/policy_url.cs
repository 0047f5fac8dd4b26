namespace BelbeTra.Entity
{
    public class policy_url
    {
        public string url_key { get; set; }
        public string always_deny { get; set; }
        public string policy_key { get; set; }
    }
}
