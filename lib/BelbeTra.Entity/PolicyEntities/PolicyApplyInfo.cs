namespace BelbeTra.Entity.PolicyEntities.PolicyApply
{
    public class PolicyApplyInfo
    {
        public string item_type { get; set; }
        public string policy_key { get; set; }
    }
}
