/*
 * Byte day-type codes: workday is 0x01 and holiday is 0x02.
 */
namespace RubiconServer.Enums
{
    public enum DAYTYPE : byte
    {
        AC_TZ_WORKDAY = 0x01,
        AC_TZ_HOLIDAY = 0x02
    }
}
