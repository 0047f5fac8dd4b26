namespace BelbeTra.Entity
{
    public class policy_deny_print_app
    {
        public string app_key { get; set; }
        public string policy_key { get; set; }
        public string serial { get; set; }
    }
}
