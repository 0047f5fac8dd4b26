namespace BelbeTra.Entity
{
    public class application1
    {
        public string application_key { get; set; }
    }
}
