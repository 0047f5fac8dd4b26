namespace BelbeTraSystem.Enum
{
    /// <summary>
    /// Whom a policy setting is given to (deny_setting_type, item_type): a computer (0), a user (1)
    /// or a department (2). The code names the first two several ways; those names are equal values.
    /// </summary>
    public enum DenySettingType
    {
        Computer = 0,
        app = Computer,
        设置给终端 = Computer,
        User = 1,
        userapp = User,
        设置给用户 = User,
        Department = 2,
    }

    /// <summary>
    /// Whether a save adds new rows or changes existing ones.
    /// </summary>
    public enum functionType
    {
        Insert,
        Update,
    }
}

namespace BelbeTraSystem.Enum
{
    /// <summary>
    /// Whether a stored text is a date or a time.
    /// </summary>
    public enum dateTimeType
    {
        date,
        time,
    }
}

namespace BelbeTraSystem.Enum
{
    /// <summary>
    /// A computer's recorddisable flag while its settings wait to be confirmed: N (not waiting) or Y.
    /// </summary>
    public enum WaitConfirmStatus
    {
        N,
        Y,
    }

    /// <summary>
    /// Which policy a re-apply hands the computers: the default policy or a new one.
    /// </summary>
    public enum Policy_Setting_Type
    {
        default_policy,
        new_policy,
    }
}
