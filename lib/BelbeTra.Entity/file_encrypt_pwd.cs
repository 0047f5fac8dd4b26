namespace BelbeTra.Entity
{
    /// <summary>
    /// The password of an encrypted file, recorded by an agent (file_encrypt_pwd table).
    /// </summary>
    public class file_encrypt_pwd
    {
        public string file_encrypt_pwd_key { get; set; }
        public string computer_name { get; set; }
        public string org_key { get; set; }
        public string organization_name { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string loginid { get; set; }
        public int deny_rule_type { get; set; }
        public string main_key { get; set; }
        public int encrypt_type { get; set; }
        public string pwd { get; set; }
        public string create_date { get; set; }
        public string create_time { get; set; }
        public string writer_key { get; set; }
    }
}
