/*
 * Encryption kinds; None is the only member, with the value zero.
 */
namespace RubiconServer.Enums
{
    public enum EncryptionType
    {
        None,
    }
}
