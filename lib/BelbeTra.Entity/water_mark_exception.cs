namespace BelbeTra.Entity
{
    public class water_mark_exception
    {
        public string serial { get; set; }
        public string exception_type { get; set; }
        public string process_name { get; set; }
        public string printer_name { get; set; }
        public string printer_model { get; set; }
    }
}
