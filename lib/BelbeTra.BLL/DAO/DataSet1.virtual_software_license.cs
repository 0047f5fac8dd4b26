using System.Data;

namespace BelbeTra.BLL.DAO
{
    public partial class DataSet1
    {
        /// <summary>
        /// Licences of a virtual software group given to computers (virtual_software_license).
        /// </summary>
        public class virtual_software_licenseDataTable : TypedTable<virtual_software_licenseRow>
        {
            public virtual_software_licenseDataTable() : base("virtual_software_license", b => new virtual_software_licenseRow(b),
                "serial", S, "computer_guid", S, "virtual_software_key", S, "virtual_software_key_assign", S,
                "embedded_license", S, "belbetra_serial", S, "userfield1", S, "userfield2", S,
                "userfield3", S, "userfield4", S, "userfield5", S, "userfield6", S,
                "userfield7", S, "userfield8", S, "userfield9", S, "userfield10", S)
            {
            }
        }

        public class virtual_software_licenseRow : TypedRow
        {
            internal virtual_software_licenseRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string serial { get { return Get<string>("serial"); } set { Set("serial", value); } }
            public string computer_guid { get { return Get<string>("computer_guid"); } set { Set("computer_guid", value); } }
            public string virtual_software_key { get { return Get<string>("virtual_software_key"); } set { Set("virtual_software_key", value); } }
            public string virtual_software_key_assign { get { return Get<string>("virtual_software_key_assign"); } set { Set("virtual_software_key_assign", value); } }
            public string embedded_license { get { return Get<string>("embedded_license"); } set { Set("embedded_license", value); } }
            public string belbetra_serial { get { return Get<string>("belbetra_serial"); } set { Set("belbetra_serial", value); } }
            public string userfield1 { get { return Get<string>("userfield1"); } set { Set("userfield1", value); } }
            public string userfield2 { get { return Get<string>("userfield2"); } set { Set("userfield2", value); } }
            public string userfield3 { get { return Get<string>("userfield3"); } set { Set("userfield3", value); } }
            public string userfield4 { get { return Get<string>("userfield4"); } set { Set("userfield4", value); } }
            public string userfield5 { get { return Get<string>("userfield5"); } set { Set("userfield5", value); } }
            public string userfield6 { get { return Get<string>("userfield6"); } set { Set("userfield6", value); } }
            public string userfield7 { get { return Get<string>("userfield7"); } set { Set("userfield7", value); } }
            public string userfield8 { get { return Get<string>("userfield8"); } set { Set("userfield8", value); } }
            public string userfield9 { get { return Get<string>("userfield9"); } set { Set("userfield9", value); } }
            public string userfield10 { get { return Get<string>("userfield10"); } set { Set("userfield10", value); } }
        }
    }
}
