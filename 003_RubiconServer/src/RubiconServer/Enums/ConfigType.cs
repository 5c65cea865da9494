namespace RubiconServer.Enums
{
    /// <summary>
    /// Values are not contiguous: 4 is absent and PPK is 0x14.
    /// </summary>
    public enum ConfigType : byte
    {
        ZONE = 0x1,
        TCO = 0x2,
        USER = 0x3,
        SYSTEMCLOCK = 0x05,
        VAR = 0x06,
        SCRIPT = 0x07,
        PPK = 0x14,
    }
}
