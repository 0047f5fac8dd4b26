namespace BelbeTra.Entity
{
    public class nic_white_list
    {
        public string serial { get; set; }
        public int type { get; set; }
        public string name { get; set; }
        public string id { get; set; }
        public string mac { get; set; }
        public string description { get; set; }
        public string belbetra_serial { get; set; }
        public string computername { get; set; }
    }
}
