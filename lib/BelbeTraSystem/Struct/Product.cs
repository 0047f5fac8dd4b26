using BelbeTraSystem.Enum;

namespace BelbeTraSystem.Struct
{
    /// <summary>
    /// One asset or purchase order with its product, assignment status and holder.
    /// </summary>
    public struct Product
    {
        public string itemKey;
        public string productKey;
        public string productName;
        public string productTypeKey;
        public string productTypeName;
        public string assignStatusKey;
        public AssignStatusType assignStatus_Type;
        public string assetNumber;
        public string assignKey;
        public string purchase_orders_key;
        public purchaseType purchase_Type;
        public string is_scrap;
        public string is_back_to_factory;
        public string check_date;
        public string in_stock_date;
        public string location;
        public string warranty;
        public string org_key;
        public string org_name;
        public string org_full_name;
        public string owner_key;
        public string owner_name;
    }
}
