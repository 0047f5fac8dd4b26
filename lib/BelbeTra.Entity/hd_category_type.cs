namespace BelbeTra.Entity
{
    public class hd_category_type
    {
        public string hd_category_type_key { get; set; }
        public string ct_name { get; set; }
        public string ct_desc { get; set; }
        public string ct_order { get; set; }
        public string ct_parentkey { get; set; }
        public string ct_parentname { get; set; }
        public string ct_isdelete { get; set; }
    }

    /// <summary>
    /// The column names of hd_category_type.
    /// </summary>
    public static class hd_category_typeField
    {
        public const string hd_category_type_key = "hd_category_type_key";
        public const string ct_name = "ct_name";
        public const string ct_desc = "ct_desc";
        public const string ct_order = "ct_order";
        public const string ct_parentkey = "ct_parentkey";
        public const string ct_parentname = "ct_parentname";
        public const string ct_isdelete = "ct_isdelete";
    }
}
