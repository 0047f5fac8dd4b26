namespace BelbeTra.Entity.Utility
{
    /// <summary>
    /// The console module that a logged action belongs to; its name makes the change type
    /// CONSOLELOG_{module}.
    /// </summary>
    public enum ConsoleLog_Module
    {
    }
}

namespace BelbeTra.Common
{
    /// <summary>
    /// The database action of a logged console action; its name makes the operation CONSOLELOG_{action}.
    /// </summary>
    public enum DBAction
    {
    }
}
