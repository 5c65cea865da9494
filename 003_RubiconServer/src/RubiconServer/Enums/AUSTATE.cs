/*
 * Byte-sized module states 0 to 3, with 0xFF for an unknown state.
 */
namespace RubiconServer.Enums
{
    public enum AUSTATE : byte
    {
        AUSTATE_UNCONFIGURED = 0,
        AUSTATE_NO_CONNECTION = 1,
        AUSTATE_NOT_SYNCED = 2,
        AUSTATE_ONLINE = 3,
        AUSTATE_UNKNOWN = 0xFF,
    }
}
