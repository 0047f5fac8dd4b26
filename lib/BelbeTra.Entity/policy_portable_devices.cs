namespace BelbeTra.Entity
{
    public class policy_portable_devices
    {
        public string portable_devices_key { get; set; }
        public string policy_key { get; set; }
    }
}
