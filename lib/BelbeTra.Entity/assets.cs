namespace BelbeTra.Entity
{
    /// <summary>
    /// An asset of the asset register (table assets). Dates are text, yyyyMMdd.
    /// </summary>
    public class assets
    {
        public string asset_key { get; set; }
        public string belbetra_serial { get; set; }
        public string equipment_name { get; set; }
        public string asset_id { get; set; }
        public string equipment_type_key { get; set; }
        public string version { get; set; }
        public string model_type { get; set; }
        public decimal? price { get; set; }
        public string purchase_order_no { get; set; }
        public int? depreciation_years { get; set; }
        public decimal? asset_residual { get; set; }
        public string acceptance_date { get; set; }
        public string date_storage { get; set; }
        public string warranty { get; set; }
        public string dealers { get; set; }
        public string dealer_contact { get; set; }
        public string maintenance_companies_key { get; set; }
        public string maintenance_number { get; set; }
        public string maintenance_due_date { get; set; }
        public string leasing_companies_key { get; set; }
        public string rental_odd_numbers { get; set; }
        public decimal? rental_costs { get; set; }
        public string lease_expiration_date { get; set; }
        public string custodian_orgkey { get; set; }
        public string custodian_userkey { get; set; }
        public string status_key { get; set; }
        public string status_change_date { get; set; }
        public string status_change_notes { get; set; }
        public string historical_assets_state_records { get; set; }
        public string date_insurance { get; set; }
        public string insured { get; set; }
        public string ip_address { get; set; }
        public string location { get; set; }
        public string asset_photos { get; set; }
        public string memo { get; set; }
        public string user_field1 { get; set; }
        public string user_field2 { get; set; }
        public string user_field3 { get; set; }
        public string user_field4 { get; set; }
        public string user_field5 { get; set; }
        public string user_field6 { get; set; }
        public string user_field7 { get; set; }
        public string user_field8 { get; set; }
        public string user_field9 { get; set; }
        public string user_field10 { get; set; }
        public string last_updated_user_key { get; set; }
        public string last_updated_date { get; set; }
        public int? quantity { get; set; }
        public string mac { get; set; }
        public string currency { get; set; }
        public string private_impact_assessment { get; set; }
        public string risk_assessment { get; set; }
        public string serial_number { get; set; }
    }
}
