using System;

namespace BelbeTra.Entity
{
    /// <summary>
    /// A program inheritance group (application_inheritance_group table).
    /// </summary>
    public class application_inheritance_group
    {
        public Guid serial { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public Guid parent_key { get; set; }
    }
}
