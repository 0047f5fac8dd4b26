using System.Data;

namespace BelbeTra.BLL.DAO
{
    public partial class DataSet1
    {
        /// <summary>
        /// The items of an asset check (asset_check_detail).
        /// </summary>
        public class asset_check_detailDataTable : TypedTable<asset_check_detailRow>
        {
            public asset_check_detailDataTable() : base("asset_check_detail", b => new asset_check_detailRow(b),
                "asset_check_detail_key", S, "asset_check_main_key", S, "purchase_type", I, "item_key", S,
                "physical_type", I, "physical_key", S, "product_type_name", S, "product_name", S,
                "asset_type_name", S, "asset_number", S, "organization_name", S, "org_key", S,
                "org_full_name", S, "userid", S, "instock_date", S, "check_user", S,
                "check_date", S, "memo", S, "isaudit", S, "audit_user", S,
                "audit_date", S, "audit_user_key", S, "product_model", S, "product_serial", S,
                "product_status", S, "ip_address", S, "location", S, "user_field1", S,
                "user_field2", S, "user_field3", S, "user_field4", S, "user_field5", S,
                "user_field6", S, "user_field7", S, "user_field8", S, "user_field9", S,
                "user_field10", S)
            {
            }
        }

        public class asset_check_detailRow : TypedRow
        {
            internal asset_check_detailRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string asset_check_detail_key { get { return Get<string>("asset_check_detail_key"); } set { Set("asset_check_detail_key", value); } }
            public string asset_check_main_key { get { return Get<string>("asset_check_main_key"); } set { Set("asset_check_main_key", value); } }
            public int purchase_type { get { return Get<int>("purchase_type"); } set { Set("purchase_type", value); } }
            public string item_key { get { return Get<string>("item_key"); } set { Set("item_key", value); } }
            public int physical_type { get { return Get<int>("physical_type"); } set { Set("physical_type", value); } }
            public string physical_key { get { return Get<string>("physical_key"); } set { Set("physical_key", value); } }
            public string product_type_name { get { return Get<string>("product_type_name"); } set { Set("product_type_name", value); } }
            public string product_name { get { return Get<string>("product_name"); } set { Set("product_name", value); } }
            public string asset_type_name { get { return Get<string>("asset_type_name"); } set { Set("asset_type_name", value); } }
            public string asset_number { get { return Get<string>("asset_number"); } set { Set("asset_number", value); } }
            public string organization_name { get { return Get<string>("organization_name"); } set { Set("organization_name", value); } }
            public string org_key { get { return Get<string>("org_key"); } set { Set("org_key", value); } }
            public string org_full_name { get { return Get<string>("org_full_name"); } set { Set("org_full_name", value); } }
            public string userid { get { return Get<string>("userid"); } set { Set("userid", value); } }
            public string instock_date { get { return Get<string>("instock_date"); } set { Set("instock_date", value); } }
            public string check_user { get { return Get<string>("check_user"); } set { Set("check_user", value); } }
            public string check_date { get { return Get<string>("check_date"); } set { Set("check_date", value); } }
            public string memo { get { return Get<string>("memo"); } set { Set("memo", value); } }
            public string isaudit { get { return Get<string>("isaudit"); } set { Set("isaudit", value); } }
            public string audit_user { get { return Get<string>("audit_user"); } set { Set("audit_user", value); } }
            public string audit_date { get { return Get<string>("audit_date"); } set { Set("audit_date", value); } }
            public string audit_user_key { get { return Get<string>("audit_user_key"); } set { Set("audit_user_key", value); } }
            public string product_model { get { return Get<string>("product_model"); } set { Set("product_model", value); } }
            public string product_serial { get { return Get<string>("product_serial"); } set { Set("product_serial", value); } }
            public string product_status { get { return Get<string>("product_status"); } set { Set("product_status", value); } }
            public string ip_address { get { return Get<string>("ip_address"); } set { Set("ip_address", value); } }
            public string location { get { return Get<string>("location"); } set { Set("location", value); } }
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
        }
    }
}
