namespace BelbeTra.Entity.PolicyEntities
{
    public class AppDenyClass
    {
        public string policy_key { get; set; }
        public int software_deny_mode { get; set; }
        public string software_allow_time { get; set; }
    }
}
