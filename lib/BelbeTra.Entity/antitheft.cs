namespace BelbeTra.Entity
{
    /// <summary>
    /// A lost or stolen computer and its remote anti-theft settings (table antitheft).
    /// </summary>
    public class antitheft
    {
        public string antitheft_key { get; set; }
        public string belbetra_serial { get; set; }
        public string computer_guid { get; set; }
        public string computername { get; set; }
        public string os { get; set; }
        public string organization_key { get; set; }
        public string org_name { get; set; }
        public string userkey { get; set; }
        public string disaplay_name { get; set; }
        public string userid { get; set; }
        public string telephone { get; set; }
        public string email { get; set; }
        public string lost_datetime { get; set; }
        public string lost_reason { get; set; }
        public string lost_memo { get; set; }
        public string isfound { get; set; }
        public string enable_at { get; set; }
        public string trace_freq { get; set; }
        public string enable_geolocation { get; set; }
        public string enable_webcam { get; set; }
        public string enable_lock { get; set; }
        public string enable_shutdown { get; set; }
        public string enable_nicinfo { get; set; }
        public string enable_alarm { get; set; }
        public string enable_alertemail { get; set; }
        public string alertemail { get; set; }
        public string enable_cmd { get; set; }
        public string cmd { get; set; }
        public string enable_message { get; set; }
        public string message_text { get; set; }
        public string isdelete { get; set; }
        public string audit_datetime { get; set; }
    }
}
