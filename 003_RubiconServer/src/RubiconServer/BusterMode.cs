namespace RubiconServer
{
    /// <summary>
    /// Each mode is a single bit: bit 4 or bit 6.
    /// </summary>
    public enum BusterMode : byte
    {
        POWER_20V100MA = 0b00010000,
        POWER_40V100MA = 0b01000000,
    }
}
