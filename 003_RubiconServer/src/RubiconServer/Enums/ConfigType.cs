namespace RubiconServer.Enums
{
    /// <summary>
    /// Values are not contiguous: 4 is absent and PPK is 0x14.
    /// </summary>
    public enum ConfigType : byte
    {
        /// <summary>
        /// No object (an instruction without one).
        /// </summary>
        None = 0x0,
        ZONE = 0x1,
        TCO = 0x2,
        USER = 0x3,
        SYSTEMCLOCK = 0x05,
        VAR = 0x06,
        SCRIPT = 0x07,

        /// <summary>
        /// Zones of a radio extender, offered as an instruction's object. The code names no value for
        /// it: the first free value after SCRIPT is chosen.
        /// </summary>
        Ladoga_zones = 0x08,
        PPK = 0x14,
    }
}
