namespace BelbeTra.Entity.PolicyEntities
{
    public class ApplicationClass
    {
        public string application_key { get; set; }
        public string application_name { get; set; }
        public string execute_file_name { get; set; }
        public string window_title { get; set; }
        public string description { get; set; }
    }
}
