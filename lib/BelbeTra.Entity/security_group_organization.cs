namespace BelbeTra.Entity
{
    /// <summary>
    /// An organization that a security group may see (security_group_organization table).
    /// </summary>
    public class security_group_organization
    {
        public string security_group_key { get; set; }
        public string organization_key { get; set; }
    }
}
