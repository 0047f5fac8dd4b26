namespace BelbeTra.Entity
{
    public class intel_me_provision
    {
        public string serial { get; set; }
        public string profile_fullname { get; set; }
        public string md5 { get; set; }
        public string userid { get; set; }
        public string modify_date { get; set; }
        public string profile_base64 { get; set; }
        public string pwd_encoded { get; set; }
    }
}
