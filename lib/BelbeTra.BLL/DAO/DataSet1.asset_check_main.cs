using System.Data;

namespace BelbeTra.BLL.DAO
{
    public partial class DataSet1
    {
        /// <summary>
        /// Asset checks (asset_check_main).
        /// </summary>
        public class asset_check_mainDataTable : TypedTable<asset_check_mainRow>
        {
            public asset_check_mainDataTable() : base("asset_check_main", b => new asset_check_mainRow(b),
                "asset_check_main_key", S, "asset_check_name", S, "asset_check_date", S, "asset_total_quantity", I,
                "asset_check_quantity", I, "asset_finish_date", S, "asset_checked", S, "isdelete", I)
            {
            }
        }

        public class asset_check_mainRow : TypedRow
        {
            internal asset_check_mainRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string asset_check_main_key { get { return Get<string>("asset_check_main_key"); } set { Set("asset_check_main_key", value); } }
            public string asset_check_name { get { return Get<string>("asset_check_name"); } set { Set("asset_check_name", value); } }
            public string asset_check_date { get { return Get<string>("asset_check_date"); } set { Set("asset_check_date", value); } }
            public int asset_total_quantity { get { return Get<int>("asset_total_quantity"); } set { Set("asset_total_quantity", value); } }
            public int asset_check_quantity { get { return Get<int>("asset_check_quantity"); } set { Set("asset_check_quantity", value); } }
            public string asset_finish_date { get { return Get<string>("asset_finish_date"); } set { Set("asset_finish_date", value); } }
            public string asset_checked { get { return Get<string>("asset_checked"); } set { Set("asset_checked", value); } }
            public int isdelete { get { return Get<int>("isdelete"); } set { Set("isdelete", value); } }
        }
    }
}
