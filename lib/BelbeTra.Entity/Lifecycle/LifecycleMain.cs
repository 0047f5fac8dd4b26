namespace BelbeTra.Entity.Lifecycle
{
    /// <summary>
    /// One asset of the life cycle list: the asset's columns with its computer, type, custodian,
    /// status name, providers and attached computer.
    /// </summary>
    public class LifecycleMain : BelbeTra.Entity.assets
    {
        public string computername { get; set; }
        public string userid { get; set; }
        public string system_dmi_version { get; set; }
        public string product_type_name { get; set; }
        public string disaplay_name { get; set; }
        public string cpu_processor { get; set; }
        public string system_enclosure_version { get; set; }
        public string system_enclosure_serial { get; set; }
        public int? hdd { get; set; }
        public int? memory_physical_total { get; set; }
        public string hosttype { get; set; }
        public string org_name { get; set; }
        public string org_key { get; set; }
        public string asset_status { get; set; }
        public int? quantity1 { get; set; }
        public string dealers_name { get; set; }
        public string dealers_tel { get; set; }
        public string maintenance_companies { get; set; }
        public string maintenance_tel { get; set; }
        public string leasing_companies { get; set; }
        public string leasing_tel { get; set; }
        public string attachComputer { get; set; }
    }
}
