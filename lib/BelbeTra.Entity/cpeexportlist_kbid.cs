namespace BelbeTra.Entity
{
    /// <summary>
    /// An update (KB) row of the CPE export list (cpe_export_list, function_type '1').
    /// </summary>
    public class cpeexportlist_kbid
    {
        public string serial { get; set; }
        public string cpe_oid { get; set; }
        public string cpe_oname { get; set; }
        public string cpe_quantity { get; set; }
        public string kbid { get; set; }
        public string create_date { get; set; }
        public string asset_type { get; set; }
        public string export_type { get; set; }
        public string author { get; set; }
    }
}
