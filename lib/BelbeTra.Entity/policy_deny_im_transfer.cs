using System;
namespace BelbeTra.Entity
{
    public class policy_deny_im_transfer
    {
        public string deny_mode { get; set; }
        public Guid serial { get; set; }
        public string policy_key { get; set; }
        public string im_name { get; set; }
    }
}
