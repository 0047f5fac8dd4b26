using System;

namespace BelbeTra.Entity
{
    public class application_inheritance_detail
    {
        public Guid serial { get; set; }
        public Guid group_key { get; set; }
        public Guid app_key { get; set; }
    }
}
