namespace BelbeTra.Entity
{
    public class scr_watermark_app
    {
        public string selected { get; set; }
        public string serial { get; set; }
        public string category { get; set; }
        public string process { get; set; }
        public string memo { get; set; }
        public string policy_key { get; set; }
    }
}
