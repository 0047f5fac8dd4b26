namespace BelbeTra.Entity
{
    /// <summary>
    /// An agent install setting (table agentinstall), with its module codes in the user's language.
    /// </summary>
    public class agentinstall
    {
        public BelbeTraLibrary.Languages mLng { get; set; }
        public string serial { get; set; }
        public string itsetup_name { get; set; }
        public string agentsource { get; set; }
        public string installpath { get; set; }
        public string installpath_internet { get; set; }
        /// <summary>
        /// The internet install path with the account part before '@' cut out.
        /// </summary>
        public string installpath_internet_ { get; set; }
        public string module { get; set; }
        public string module_lng { get; set; }
        public string memo { get; set; }
        public string is_default { get; set; }
        public string isdelete { get; set; }
        public string modify_history { get; set; }
    }
}
