namespace BelbeTra.Entity
{
    public class exception_url
    {
        public string Url { get; set; }
        public string ExceptionUrlKey { get; set; }
    }
}
