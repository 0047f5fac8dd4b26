namespace BelbeTra.Entity.PolicyEntities
{
    public class AppForSelect
    {
        public string selected { get; set; }
        public string always_deny { get; set; }
        public string application_key { get; set; }
        public string application_name { get; set; }
        public string execute_file_name { get; set; }
        public string window_title { get; set; }
        public string description { get; set; }
        public string alert_message { get; set; }
        public string publisher { get; set; }
        public string versionfilter { get; set; }
        public string version_criteria { get; set; }
    }
}
