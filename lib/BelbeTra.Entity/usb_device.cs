using System;

namespace BelbeTra.Entity
{
    public class usb_device
    {
        public string Name { get; set; }
        public string UsbId { get; set; }
        public Guid Serial { get; set; }
    }
}
