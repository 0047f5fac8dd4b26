using System.Data;

namespace BelbeTra.BLL.DAO
{
    public partial class DataSet1
    {
        /// <summary>
        /// Virtual software groups (virtual_software).
        /// </summary>
        public class virtual_softwareDataTable : TypedTable<virtual_softwareRow>
        {
            public virtual_softwareDataTable() : base("virtual_software", b => new virtual_softwareRow(b),
                "virtual_software_key", S, "is_audit", S, "virtual_software_name", S, "authorize_type", S,
                "version", S, "memo", S, "user_field1", S, "user_field2", S,
                "user_field3", S, "user_field4", S, "user_field5", S, "user_field6", S,
                "user_field7", S, "user_field8", S, "user_field9", S, "user_field10", S,
                "isdelete", I, "softwareLicense_count", I, "warranty", S, "photo", S,
                "virtual_software_category", S, "is_custom", S, "is_automapping", S)
            {
            }
        }

        public class virtual_softwareRow : TypedRow
        {
            internal virtual_softwareRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string virtual_software_key { get { return Get<string>("virtual_software_key"); } set { Set("virtual_software_key", value); } }
            public string is_audit { get { return Get<string>("is_audit"); } set { Set("is_audit", value); } }
            public string virtual_software_name { get { return Get<string>("virtual_software_name"); } set { Set("virtual_software_name", value); } }
            public string authorize_type { get { return Get<string>("authorize_type"); } set { Set("authorize_type", value); } }
            public string version { get { return Get<string>("version"); } set { Set("version", value); } }
            public string memo { get { return Get<string>("memo"); } set { Set("memo", value); } }
            public string user_field1 { get { return Get<string>("user_field1"); } set { Set("user_field1", value); } }
            public string user_field2 { get { return Get<string>("user_field2"); } set { Set("user_field2", value); } }
            public string user_field3 { get { return Get<string>("user_field3"); } set { Set("user_field3", value); } }
            public string user_field4 { get { return Get<string>("user_field4"); } set { Set("user_field4", value); } }
            public string user_field5 { get { return Get<string>("user_field5"); } set { Set("user_field5", value); } }
            public string user_field6 { get { return Get<string>("user_field6"); } set { Set("user_field6", value); } }
            public string user_field7 { get { return Get<string>("user_field7"); } set { Set("user_field7", value); } }
            public string user_field8 { get { return Get<string>("user_field8"); } set { Set("user_field8", value); } }
            public string user_field9 { get { return Get<string>("user_field9"); } set { Set("user_field9", value); } }
            public string user_field10 { get { return Get<string>("user_field10"); } set { Set("user_field10", value); } }
            public int isdelete { get { return Get<int>("isdelete"); } set { Set("isdelete", value); } }
            public int softwareLicense_count { get { return Get<int>("softwareLicense_count"); } set { Set("softwareLicense_count", value); } }
            public string warranty { get { return Get<string>("warranty"); } set { Set("warranty", value); } }
            public string photo { get { return Get<string>("photo"); } set { Set("photo", value); } }
            public string virtual_software_category { get { return Get<string>("virtual_software_category"); } set { Set("virtual_software_category", value); } }
            public string is_custom { get { return Get<string>("is_custom"); } set { Set("is_custom", value); } }
            public string is_automapping { get { return Get<string>("is_automapping"); } set { Set("is_automapping", value); } }
        }
    }
}
