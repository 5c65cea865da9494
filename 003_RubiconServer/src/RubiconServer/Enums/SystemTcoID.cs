namespace RubiconServer.Enums
{
    /// <summary>
    /// Fixed ids of built-in panel objects. The values mix decimal and hex.
    /// </summary>
    public enum SystemTcoID
    {
        ID_BISINDICATOR = 0x2000,
        /// <summary>
        /// 279 is decimal, which is 0x117.
        /// </summary>
        ID_BEEPER = 279,
        ID_RELAY = 0x2100,
        ID_PCN = 0x2300,
        ID_PCN1 = 0x2301,
        ID_PCN2 = 0x2302,
        ID_INPUT_TAMPER = 0x160,

        ID_WIRE1 = 0xA000,
        ID_WIRE2 = 0xB000,

        ID_OUT = 0x2200,
        ID_GLOBAL_OUT1 = 0x2201,
        ID_GLOBAL_OUT2 = 0x2202,

        ID_SD_CARD = 0x7, //Конфигурация
        ID_UPS = 0x20, //Конфигурация
        ID_READER = 0x2501,
        ID_READER2 = 0x2502,
        ID_ACCESSPOINT_1 = 0x2410,
        ID_ACCESSPOINT_2 = 0x2420,
        ID_IN = 0x2800,
        ID_DIRECTION = 0x2700,
        // Chosen values (no code defines them): the free 0x26xx block between readers and direction.
        ID_INPUT_SATELLITE_FAILTURE1 = 0x2601,
        ID_INPUT_SATELLITE_FAILTURE2 = 0x2602,
        //dbforms
        ID_RS232 = 0x1700
    }
}
