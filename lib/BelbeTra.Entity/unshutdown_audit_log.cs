namespace BelbeTra.Entity
{
    /// <summary>
    /// A computer found still running when it should have been shut down (log_unshutdown_computer
    /// table). Setting smartping_datetime also sets its yyyyMMdd date and HHmmss time.
    /// </summary>
    public class unshutdown_audit_log
    {
        private global::System.DateTime smartpingDatetime;

        public global::System.Guid serial { get; set; }
        public string belbetra_serial { get; set; }
        public string computername { get; set; }
        public string loginid { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string org_key { get; set; }
        public string ip { get; set; }
        public string organization_name { get; set; }
        public string userid { get; set; }
        public string smartping_date { get; set; }
        public string smartping_time { get; set; }

        public global::System.DateTime smartping_datetime
        {
            get { return smartpingDatetime; }
            set
            {
                smartpingDatetime = value;
                smartping_date = value.ToString("yyyyMMdd", global::System.Globalization.CultureInfo.InvariantCulture);
                smartping_time = value.ToString("HHmmss", global::System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
