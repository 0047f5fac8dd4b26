namespace BelbeTra.Entity
{
    public class url
    {
        public string UrlKey { get; set; }
        public string WebSiteName { get; set; }
        public string Url { get; set; }
        public string UrlTitle { get; set; }
        public string UrlDescription { get; set; }
    }
}
