namespace BelbeTra.Entity.PolicyEntities
{
    public class FileEncryptClass
    {
        public string file_encrypt_expire { get; set; }
        public int file_encrypt_days { get; set; }
    }
}
