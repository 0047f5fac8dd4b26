namespace BelbeTra.Entity.PolicyEntities
{
    public class UrlDenyClass
    {
        public string policy_key { get; set; }
        public int url_deny_mode { get; set; }
        public string url_allow_time { get; set; }
        public string url_key { get; set; }
        public string url_key_always_deny { get; set; }
    }
}
