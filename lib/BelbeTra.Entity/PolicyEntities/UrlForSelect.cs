namespace BelbeTra.Entity.PolicyEntities
{
    public class UrlForSelect
    {
        public string selected { get; set; }
        public string always_deny { get; set; }
        public int deny_url_type { get; set; }
        public string url_key { get; set; }
        public string web_site_name { get; set; }
        public string url { get; set; }
        public string name { get; set; }
        public string url_title { get; set; }
        public string allow_time { get; set; }
        public string url_description { get; set; }
    }
}
