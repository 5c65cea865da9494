/*
 * Authentication kinds; Open is the only member, with the value zero.
 */
namespace RubiconServer.Enums
{
    public enum AuthenticationType
    {
        Open,
    }
}
