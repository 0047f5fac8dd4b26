namespace BelbeTra.Entity.PolicyEntities
{
    public class UsbDevicesClass
    {
        public string usbid { get; set; }
        public string name { get; set; }
        public string read_only { get; set; }
        public string serial { get; set; }
        public string computer_guid { get; set; }
        public string computername { get; set; }
        public string description { get; set; }
    }
}
