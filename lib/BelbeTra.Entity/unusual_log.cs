namespace BelbeTra.Entity
{
    /// <summary>
    /// An unusual event that an agent reported (unusual_log table, and unusual_log_history once
    /// moved); the rows of unusual_log_device, _interfer and _watermark carry its details.
    /// </summary>
    public class unusual_log
    {
        public string unusual_log_key { get; set; }
        public string computer_guid { get; set; }
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string ip { get; set; }
        public string userid { get; set; }
        public string organization_name { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string policy_name { get; set; }
        /// <summary>
        /// When it happened, as yyyyMMddHHmmss.
        /// </summary>
        public string unusual_datetime { get; set; }
        public string unusual_type { get; set; }

        /// <summary>
        /// The date of unusual_datetime as yyyy/MM/dd.
        /// </summary>
        public string unusual_date
        {
            get { return LogDateTime.Date(unusual_datetime); }
        }

        /// <summary>
        /// The time of unusual_datetime as HH:mm:ss.
        /// </summary>
        public string unusual_time
        {
            get { return LogDateTime.Time(unusual_datetime); }
        }
    }
}
