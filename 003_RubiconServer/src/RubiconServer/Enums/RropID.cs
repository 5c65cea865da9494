/*
 * Identifier ranges: global sections span 0xE040 to 0xE04F and local sections 0xE080 to 0xE08F,
 * sixteen each.
 */
namespace RubiconServer.Enums
{
    public enum RropID
    {
        RROP = 0xE000,
        FIRST_GLOBALSECTION = 0xE040,
        LAST_GLOBALSECTION = 0xE04F,
        FIRST_LOCALSECTION = 0xE080,
        LAST_LOCALSECTION = 0xE08F,
    }
}
