using System.Data;

namespace BelbeTra.BLL.DAO
{
    public partial class DataSet1
    {
        /// <summary>
        /// Software names mapped to their virtual software group (virtual_software_mapping).
        /// </summary>
        public class virtual_software_mappingDataTable : TypedTable<virtual_software_mappingRow>
        {
            public virtual_software_mappingDataTable() : base("virtual_software_mapping", b => new virtual_software_mappingRow(b),
                "virtual_software_key", S, "software_name", S)
            {
            }
        }

        public class virtual_software_mappingRow : TypedRow
        {
            internal virtual_software_mappingRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string virtual_software_key { get { return Get<string>("virtual_software_key"); } set { Set("virtual_software_key", value); } }
            public string software_name { get { return Get<string>("software_name"); } set { Set("software_name", value); } }
        }
    }
}
