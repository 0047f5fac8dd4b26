namespace BelbeTra.Entity.Model
{
    public class policy_usb_devices
    {
        public string usb_key { get; set; }
        public string read_only { get; set; }
        public string policy_key { get; set; }
    }
}
