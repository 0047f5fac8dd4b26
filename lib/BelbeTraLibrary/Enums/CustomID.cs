namespace BelbeTraLibrary.Enums
{
    /// <summary>
    /// The customers' builds that switch on their own behaviour (setting CustomID); with no setting
    /// none of them is in force.
    /// </summary>
    public enum CustomID
    {
        JALLATIX = 1,
        MIBEVEX,
        WelvoVel,
        DALTAZA,
        保密局定制,
        VPN定制,
        ZalteTia,
        Serves_Welrara,
        JalleRex,
        CHENGXUYUAN,
        Belmerix,
        TormeRex,
        VelvivioHealth,
        KK_rallelia,
        Pribetix,
    }
}
