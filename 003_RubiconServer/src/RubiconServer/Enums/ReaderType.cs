/*
 * Reader kinds: Wiegand is 0 and IButton is 1.
 */
namespace RubiconServer.Enums
{
    public enum ReaderType
    {
        Wiegand = 0,
        IButton = 1,
    }
}
