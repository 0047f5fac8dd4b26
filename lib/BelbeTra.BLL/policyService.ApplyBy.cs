namespace BelbeTra.BLL
{
    public partial class policyService
    {
        /// <summary>
        /// Whom a customised policy is applied by (policy.apply_by): a device (0) or a user (1).
        /// </summary>
        public enum ApplyBy
        {
            Device = 0,
            User = 1,
        }
    }
}
