namespace RubiconServer
{
    /// <summary>
    /// Each mode is a single bit: bit 4 or bit 6.
    /// </summary>
    public enum BusterMode : byte
    {
        POWER_20V100MA = 0b00010000,
        POWER_40V100MA = 0b01000000,

        /// <summary>
        /// Boost on tamper / on alarm, offered by ResourceLibrary's BusterModes list. The code names no
        /// value for them: bits 0 and 1 are chosen, clear of the two power bits.
        /// </summary>
        OnTamper = 0b00000001,
        OnAlarm = 0b00000010,
    }
}
