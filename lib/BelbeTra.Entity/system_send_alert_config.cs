namespace BelbeTra.Entity
{
    /// <summary>
    /// How an alert rule is sent (system_send_alert_config table).
    /// </summary>
    public class system_send_alert_config
    {
        public string system_alert_key { get; set; }
        public string email_enable { get; set; }
        public string email_type { get; set; }
        public string email_subject { get; set; }
        public string email_time { get; set; }
        public string msn_enable { get; set; }
        public string msn_type { get; set; }
        public string msn_time { get; set; }
        public string sms_enable { get; set; }
        public string sms_log_enable { get; set; }
        public string sms_analysis_only { get; set; }
        public string sms_type { get; set; }
        public string sms_time { get; set; }
        public string line_enable { get; set; }
    }
}
