namespace BelbeTra.Entity
{
    public class app_store_lists
    {
        public string selected { get; set; }
        public string serial { get; set; }
        public string category { get; set; }
        public string app { get; set; }
        public string app_version { get; set; }
        public int app_size { get; set; }
        public string company { get; set; }
        public string description { get; set; }
        public string is_description_customize { get; set; }
        public string is_company_customize { get; set; }
        public string source_fullpath { get; set; }
        public string account { get; set; }
        public string pwd { get; set; }
        public string domain { get; set; }
        public int permission_type { get; set; }
        public string md5 { get; set; }
    }
}
