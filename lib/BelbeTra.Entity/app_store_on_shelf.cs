namespace BelbeTra.Entity
{
    public class app_store_on_shelf
    {
        public string serial { get; set; }
        public string name { get; set; }
        public string memo { get; set; }
    }
}
