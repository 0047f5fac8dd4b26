namespace BelbeTra.Entity
{
    public class app_store_group
    {
        public string serial { get; set; }
        public string name { get; set; }
        public string memo { get; set; }
        public string selected { get; set; }
    }
}
