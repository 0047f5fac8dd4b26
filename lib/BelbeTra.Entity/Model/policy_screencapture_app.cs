namespace BelbeTra.Entity.Model
{
    public class policy_screencapture_app
    {
        public string app_key { get; set; }
        public string policy_key { get; set; }
    }
}
