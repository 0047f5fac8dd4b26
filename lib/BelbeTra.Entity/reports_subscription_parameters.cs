using System;

namespace BelbeTra.Entity
{
    /// <summary>
    /// A parameter of a report subscription: its value as text and the name of its type.
    /// </summary>
    public class reports_subscription_parameters
    {
        public Guid serial { get; set; }
        public Guid subscription_key { get; set; }
        public string name { get; set; }
        public string value { get; set; }
        public string type { get; set; }
    }
}
