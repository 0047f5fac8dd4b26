using System;
namespace BelbeTra.Entity.Model
{
    public class policy_deny_app
    {
        public string app_key { get; set; }
        public string always_deny { get; set; }
        public string policy_key { get; set; }
        public byte type { get; set; }
        public Guid serial { get; set; }
    }
}
