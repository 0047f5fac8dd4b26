namespace BelbeTra.Entity
{
    public class policy_web_upload_whitelist
    {
        public string selected { get; set; }
        public string policy_key { get; set; }
        public string serial { get; set; }
        public string title { get; set; }
        public string url { get; set; }
        public string memo { get; set; }
    }
}
