namespace BelbeTra.Entity
{
    /// <summary>
    /// A file action that a computer's file audit rule recorded (files_audit_log table).
    /// </summary>
    public class files_audit_log
    {
        public string files_audit_log_key { get; set; }
        public string computer_guid { get; set; }
        public string computer_name { get; set; }
        public string org_key { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string userid { get; set; }
        public string ip { get; set; }
        public string loginid { get; set; }
        public string organization_name { get; set; }
        public string rule_name { get; set; }
        public string audit_type { get; set; }
        public string audit_action { get; set; }
        public string audit_mode { get; set; }
        public string audit_value { get; set; }
        public string affect_file { get; set; }
        public string affect_date { get; set; }
        public string affect_time { get; set; }
        public string affect_filepath { get; set; }
        public long affect_filesize { get; set; }
        public string affect_filetype { get; set; }
        public string affectuser { get; set; }
        public string process { get; set; }
        public string extstorname { get; set; }
        public string extstorusbid { get; set; }
        public string uncpath { get; set; }
        public string drivetype { get; set; }
        public string belbetra_serial { get; set; }
        public string affect_file_unicode { get; set; }
        public string affect_filepath_unicode { get; set; }

        public BelbeTraLibrary.Languages mLng { get; set; }

        /// <summary>
        /// The audit type in the search's language (key FILES_AUDIT_TYPE_ and the type); the type itself without one.
        /// </summary>
        public string audit_type_lng
        {
            get { return Localized(mLng, "FILES_AUDIT_TYPE_", audit_type); }
        }

        /// <summary>
        /// The file action (auditadd, auditdel, auditmodify, auditren) in the search's language.
        /// </summary>
        public string audit_action_lng
        {
            get { return Localized(mLng, "FILES_AUDIT_ACTION_", audit_action); }
        }

        internal static string Localized(BelbeTraLibrary.Languages lng, string prefix, string value)
        {
            return lng == null || string.IsNullOrEmpty(value) ? value : lng.getUserString(prefix + value.ToUpperInvariant(), value);
        }
    }
}
