namespace BelbeTra.Entity
{
    public class file_encrypt_pwd
    {
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string pwd { get; set; }
        public string organization_name { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
    }
}
