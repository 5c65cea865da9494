/*
 * Kinds of TCO object, numbered 0 to 11. UNDEFINED is the zero default of an unset field.
 */
namespace RubiconServer.Enums
{
    public enum TCOType
    {
        UNDEFINED = 0,
        SYS_OUTPUT = 1,
        SYS_INPUT = 2,
        SYS_BISINDICATOR = 3,
        SYS_AP = 4,
        READER = 5,
        ADDR_OUTPUT = 6,
        ADDR_INPUT = 7,
        TCO_SCRIPT = 8,
        TALRALIA_INPUT = 9,
        TALRALIA_OUTPUT = 10,
        AREA_LINK = 11
    }
}
