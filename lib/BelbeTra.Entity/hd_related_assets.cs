namespace BelbeTra.Entity
{
    public class hd_related_assets
    {
        public string asset_key { get; set; }
        public string asset_type_name { get; set; }
        public string asset_name { get; set; }
        public string asset_id { get; set; }
        public string risk_assessment { get; set; }
        public string private_impact_assessment { get; set; }
    }
}
