namespace BelbeTraLibrary.Enums
{
    /// <summary>
    /// Database provider. The code spells one provider several ways; those names are equal values.
    /// </summary>
    public enum DBProvider
    {
        SqlServer = 0,
        MSSQL = SqlServer,
        MSSql = SqlServer,
        SQLServer = SqlServer,
        MySql = 1,
        MySQL = MySql,
        MYSQL = MySql,
        Mysql = MySql,
        MariaDB = MySql,
        Oracle = 2,
        OracleClient = Oracle,
        PostgreSQL = 3,
        SQLite = 4,
        OleDB = 5,
    }

    /// <summary>
    /// Products whose tables a database may hold.
    /// </summary>
    public enum ProductType
    {
        BelbeTraC,
        SmartHelpdesk,
    }
}
