namespace BelbeTra.Entity
{
    /// <summary>
    /// Network traffic of a computer in one period per network card: the flow log joined with its
    /// detail (netflowlog or netflowlog_history, netflowlog_detail).
    /// </summary>
    public class netflow_log_All
    {
        public string netflowlog_key { get; set; }
        public string netflowlog_detail_key { get; set; }
        public string netflowlog_history_key { get; set; }
        public string netflowlog_history_detail_key { get; set; }
        public string computer_guid { get; set; }
        public string computer_name { get; set; }
        public string org_key { get; set; }
        public string userid { get; set; }
        public string custodian { get; set; }
        public string organization_name { get; set; }
        public string custodian_org { get; set; }
        public string loginid { get; set; }
        public long sum_in { get; set; }
        public long sum_out { get; set; }
        public string start_datetime { get; set; }
        public string end_datetime { get; set; }
        public string nic { get; set; }
        public string type { get; set; }
        public long flow_in { get; set; }
        public long flow_out { get; set; }
        public long internet_in { get; set; }
        public long internet_out { get; set; }
        public long intranet_in { get; set; }
        public long intranet_out { get; set; }
    }
}
