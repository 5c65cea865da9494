/*
 * Access point states as ushort. Each equals a Protocol.EventCodes number, such as BLOCKED at 0x1B
 * and OPENED matching DOOR_OPENED at 0x1E.
 */
namespace RunModule
{
    internal enum APStatuses : ushort
    {
        NORM = 0x0000,
        WAITING = 0x0014,
        HELDED = 0x0016,
        CRACKED = 0x0017,
        BLOCKED = 0x001B,
        UNLOCKED = 0x001C,
        CLOSED = 0x001D,
        OPENED = 0x001E,
        LOST = 0x0020,
    }
}
