using System.ComponentModel;

namespace BelbeTraSystem.Enum
{
    /// <summary>
    /// The status type of an assignment (assign_status.assign_status_type), by its number.
    /// </summary>
    public enum AssignStatusType
    {
        庫存 = 0,
        借用 = 3,
        報廢 = 21,
        遺失 = 23,
    }

    /// <summary>
    /// What an item of an assignment is: an asset (0) or a purchase order (1).
    /// </summary>
    public enum purchaseType
    {
        asset = 0,
        purchase_orders = 1,
    }

    /// <summary>
    /// How an asset is looked up.
    /// </summary>
    public enum searchType
    {
        AssetNumber,
        AssetKey,
    }

    /// <summary>
    /// Database providers, described by their provider invariant names.
    /// </summary>
    public enum DataBaseProviderType
    {
        [Description("System.Data.SqlClient")]
        SQLServer,
        [Description("MySql.Data.MySqlClient")]
        MySql,
    }
}
