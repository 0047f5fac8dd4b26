namespace BelbeTra.Entity
{
    /// <summary>
    /// A product type (table product_type).
    /// </summary>
    public class product_type
    {
        public string ProductTypeKey { get; set; }
        public string ProductTypeName { get; set; }
        public string Description { get; set; }
    }
}
