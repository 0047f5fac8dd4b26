namespace BelbeTra.Entity
{
    public class manage_change_log_history
    {
        public string login_id { get; set; }
        public string change_typeValue { get; set; }
        public string operateValue { get; set; }
        public string user_desc { get; set; }
        public string source_ip { get; set; }
        public string computer_guid { get; set; }
    }
}
