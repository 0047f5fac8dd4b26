namespace BelbeTra.Entity.PolicyEntities
{
    public class UrlClass
    {
        public string url_key { get; set; }
        public string web_site_name { get; set; }
        public string url { get; set; }
        public string url_title { get; set; }
        public string url_description { get; set; }
    }
}
