namespace BelbeTra.Entity
{
    /// <summary>
    /// A product row of the CPE export list (cpe_export_list, function_type '0').
    /// </summary>
    public class cpeexportlist
    {
        public string serial { get; set; }
        public string cpe_oid { get; set; }
        public string cpe_oname { get; set; }
        public string cpe_quantity { get; set; }
        public string cpe_product { get; set; }
        public string cpe_vendor { get; set; }
        public string cpe_version { get; set; }
        public string cpetitle { get; set; }
        public string cpe23 { get; set; }
        public string create_date { get; set; }
        public string asset_type { get; set; }
        public string export_type { get; set; }
        public string author { get; set; }
    }
}
