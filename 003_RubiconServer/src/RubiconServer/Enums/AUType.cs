namespace RubiconServer.Enums
{
    /// <summary>
    /// Module type codes as the bus reports them. They are not declared in numeric order, and ISM5
    /// is 0x04.
    /// </summary>
    public enum AUType
    {
        /// <summary>
        /// No module on the address: the TCO is assigned on the address itself (the default value).
        /// </summary>
        TCO = 0x0,
        MKZ = 0x1,
        AVI = 0x2,
        ADPI = 0x3,
        AOPI = 0x11,
        A2DPI = 0x19,
        A2RPI = 0x18,
        ARMINI = 0x1A,//ARMINI("Модуль Управления"),
        A2ISM2 = 0x1D,
        AR5 = 0x20,
        IRS = 0x1b,
        OSZ = 0x16,
        MPT = 0x17,
        AMK = 0x0F,
        ATI = 0x10,
        ISM220 = 0x14,
        ISM2 = 0x0E,
        ISM1 = 0x0B,
        AR1 = 0x0C,
        ISM4 = 0x0D,
        /// <summary>
        /// ISM5 (0x04) lies between ADPI (0x03) and ISM1 (0x0B).
        /// </summary>
        ISM5 = 0x04,

    }
}
