/*
 * Access point layouts, from NOT_USED (0) through TURNGATE (4).
 */
namespace RubiconServer.Enums
{
    public enum APType
    {
        NOT_USED = 0,
        READER_BUTTON_OUT = 0x1,
        TWO_READERS_TYPE1 = 0x2,
        TWO_READERS_TYPE2 = 0x3,
        TURNGATE = 0x4,
    }
}
