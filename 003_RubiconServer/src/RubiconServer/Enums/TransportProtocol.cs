/*
 * TCP is the only member, so it is also the zero default.
 */
namespace RubiconServer.Enums
{
    public enum TransportProtocol
    {
        Tcp,
    }
}
