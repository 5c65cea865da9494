/*
 * Compact ushort statuses numbered 0 to 14 with no gaps. The numbers differ from AreaStatuses,
 * where ARMED is 2, not 1, so map between them by name, not by cast.
 */
namespace RunModule
{
    internal enum ShortStatuses : ushort
    {
        DISARMED   = 0x0000,
        ARMED      = 0x0001,
        ON         = 0x0002,
        NOT_READY  = 0x0003,
        WAITING    = 0x0004,
        TAMPER     = 0x0005,
        FAILURE    = 0x0006,
        ERROR      = 0x0007,
        ALARM      = 0x0008,
        FIRE       = 0x0009,
        FIRE2      = 0x000A,
        LOST       = 0x000B,
        BYPASS1    = 0x000C,
        BYPASS2    = 0x000D,
        BYPASS3    = 0x000E,
    }
}
