namespace BelbeTra.Entity
{
    public class users1
    {
        public string selected { get; set; }
        public string users_key { get; set; }
        public string disaplay_name { get; set; }
        public string domain_login_id { get; set; }
        public string email { get; set; }
        public string fullname { get; set; }
    }
}
