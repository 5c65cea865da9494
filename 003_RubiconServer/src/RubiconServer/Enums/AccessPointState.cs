/*
 * Byte-sized access point states, with zero meaning NORM.
 */
namespace RubiconServer.Enums
{
    public enum AccessPointState : byte
    {
        NORM = 0,
        BLOCKED = 1,
        DEBLOCKED = 2,
        AUPSUCCESS = 3,
    }
}
