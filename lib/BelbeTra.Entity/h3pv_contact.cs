namespace BelbeTra.Entity
{
    public class h3pv_contact
    {
        public string H3pvContactKey { get; set; }
        public string H3pvContactName { get; set; }
        public string H3pvContactTitle { get; set; }
        public string H3pvContactTelephone { get; set; }
        public string H3pvContactExt { get; set; }
        public string H3pvContactMobileTelephone { get; set; }
        public string H3pvContactEmail { get; set; }
        public string IsDelete { get; set; }
    }
}
