namespace BelbeTra.Entity.PolicyEntities
{
    public class WebWhiteListClass
    {
        public string policy_key { get; set; }
        public string whitelist_key { get; set; }
    }
}
