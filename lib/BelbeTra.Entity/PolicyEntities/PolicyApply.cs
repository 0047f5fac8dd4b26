namespace BelbeTra.Entity.PolicyEntities.PolicyApply
{
    public class PolicyApply
    {
        public string CheckDate { get; set; }
        public string CheckTime { get; set; }
        public string item_key { get; set; }
        public string up_org_key { get; set; }
        public int item_type { get; set; }
        public string item_name { get; set; }
        public string policy_key { get; set; }
        public string policy_name { get; set; }
        public string deny_external { get; set; }
        public string org_pathkey { get; set; }
    }
}
