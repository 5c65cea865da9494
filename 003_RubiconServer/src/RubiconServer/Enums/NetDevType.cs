/*
 * Network device type codes stored as int. The numbers are sparse, not a sequence, and the system
 * console sits apart at 0xF0, above every device code.
 */
namespace RubiconServer.Enums
{
    public enum NetDevType : int
    {
        SKSHS01 = 4,
        NCLB = 7,
        SKIU01 = 8,
        SKSHS02 = 9,
        BIS_01 = 14,
        SKSHS04 = 17,
        PPO01 = 23,
        SKUP = 24,
        PPD01 = 25,
        SKIU02 = 27,
        R020 = 29,
        PUO3 = 31,
        SKASH = 33,
        SKU = 32,
        PPK = 34,
        BIS = 35,
        KA2 = 36,
        KD2 = 41,
        TI = 45,
        RK = 46,
        PUO3R = 47,
        IBP12 = 51,
        SKIU06 = 54,
        SKSHS16 = 58,
        PC = 0xF0, // Системная консоль
    }
}
