namespace RubiconServer.Configurations.Areas
{
    /// <summary>
    /// Bit positions of the area access-rule permissions in byte 2 (declaration order).
    /// </summary>
    public enum BitNumber
    {
        Enter,
        Arming,
        Disarming,
        Reset,
        ZoneDisable,
        ReLayControl,
        Show
    }
}
