using System;

namespace BelbeTra.Entity
{
    /// <summary>
    /// A user who receives a report subscription, with the user's email.
    /// </summary>
    public class reports_subscription_recipient
    {
        public Guid serial { get; set; }
        public Guid subscription_key { get; set; }
        public string users_key { get; set; }
        public string email { get; set; }
    }
}
