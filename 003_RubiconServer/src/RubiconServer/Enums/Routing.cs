/*
 * Routing choice: DYNAMIC is 0 and STATIC is 1.
 */
namespace RubiconServer.Enums
{
    public enum Routing
    {
        DYNAMIC,
        STATIC
    }
}
