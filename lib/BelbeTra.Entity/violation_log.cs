namespace BelbeTra.Entity
{
    /// <summary>
    /// A policy violation that an agent reported (violation_log table, and violation_log_history
    /// once moved); the rows of violation_log_device, _software and _url carry its details.
    /// </summary>
    public class violation_log
    {
        public string violation_log_key { get; set; }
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
        public string violation_datetime { get; set; }
        public string violation_type { get; set; }

        /// <summary>
        /// The date of violation_datetime as yyyy/MM/dd.
        /// </summary>
        public string violation_date
        {
            get { return LogDateTime.Date(violation_datetime); }
        }

        /// <summary>
        /// The time of violation_datetime as HH:mm:ss.
        /// </summary>
        public string violation_time
        {
            get { return LogDateTime.Time(violation_datetime); }
        }
    }
}
