namespace BelbeTraSystem.Enum
{
    /// <summary>
    /// The kind of product database an adapter works on; the gateways log failures unless it is the kind they name.
    /// </summary>
    public enum SmartProductDBType
    {
        None,
        ACCESS,
        Base,
        BelbeTra,
        DB2,
        DEMO,
        DISK_WORD,
        DOTNET,
        Demo,
        DemoEdition,
        Empty,
        Express,
        File,
        Lite,
        MSSQL_CLUSTER,
        NONE,
        NULL,
        NoProductDB,
        NotInstall,
        NotKnown,
        Null,
        PDA,
        Simple,
        Smart,
        SmartProduct,
        SmartProductDBMySql,
        SmartTraining,
        SystemManager,
        Unknown,
        WEBOneClick,
        Web,
        returnSQL,
    }
}
