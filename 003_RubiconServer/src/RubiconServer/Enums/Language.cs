/*
 * Byte language codes: default 0, English 1, Russian 2.
 */
namespace RubiconServer.Enums
{
    public enum Language : byte
    {
        LANGUAGE_DEFAULT = 0,
        LANGUAGE_ENLISH = 1,
        LANGUAGE_RUSSIAN = 2,
    }
}
