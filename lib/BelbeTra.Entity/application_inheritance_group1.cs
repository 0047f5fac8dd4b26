using System;

namespace BelbeTra.Entity
{
    public class application_inheritance_group1
    {
        public Guid serial { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public Guid parent_key { get; set; }
        public System.Collections.Generic.List<application1> lstApp { get; set; }
    }
}
