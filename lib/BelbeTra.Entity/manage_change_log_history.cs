namespace BelbeTra.Entity
{
    /// <summary>
    /// A console log entry moved to the history (manage_change_log_history table); the ...Value
    /// properties hold the display names of the change type and the operation.
    /// </summary>
    public class manage_change_log_history
    {
        public string manage_change_log_history_key { get; set; }
        public string computer_guid { get; set; }
        public string login_id { get; set; }
        public string change_type { get; set; }
        public string inventory_change_date { get; set; }
        public string manage_change_time { get; set; }
        public string operate { get; set; }
        public string org_key { get; set; }
        public string user_desc { get; set; }
        public string source_ip { get; set; }
        public string change_typeValue { get; set; }
        public string operateValue { get; set; }
    }
}
