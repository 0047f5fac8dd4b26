namespace BelbeTra.Entity.PolicyEntities
{
    public class application1
    {
        public string application_key { get; set; }
    }
}
