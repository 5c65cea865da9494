namespace RubiconServer.Enums
{
    /// <summary>
    /// Unknown is -1, so this enum must stay int-based.
    /// </summary>
    public enum PPKType
    {
        Unknown = -1,
        PPK = 0, // ППК2R1_01_8
        PPK_M = 1, // ППК2R1_01_8M 
        PPK_E = 2, // ППК3R0_10
        PPK_E_9 = 3, // ППК3R0_10-9
        PPK_T = 4, // ППК3R0_11
        SPPK95 = 5, // named by the RS485 editor (full speed list); the value is chosen
    }
}
