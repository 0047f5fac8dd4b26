namespace BelbeTra.Entity
{
    public class application_extension
    {
        public string ApplicationExtensionKey { get; set; }
        public string KeyWord { get; set; }
    }
}
