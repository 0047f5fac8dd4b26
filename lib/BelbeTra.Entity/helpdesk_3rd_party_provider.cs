namespace BelbeTra.Entity
{
    public class helpdesk_3rd_party_provider
    {
        public string H3pvKey { get; set; }
        public string H3pvId { get; set; }
        public string H3pvName { get; set; }
        public string H3pvTel { get; set; }
        public string H3pvFax { get; set; }
        public string H3pvAddress { get; set; }
        public string H3pvEmail { get; set; }
        public string H3pvWeb { get; set; }
        public string H3pvPaidType { get; set; }
        public string H3pvDesccription { get; set; }
        public string IsDelete { get; set; }
    }
}
