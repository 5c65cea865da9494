/*
 * Ulong-backed modes: Disabled 0 (the default), Active 1 and RzrvGPRS 2.
 */
namespace RubiconServer.Enums
{
    public enum WorkMode : ulong
    {
        Disabled = 0x00,
        Active = 0x01,
        RzrvGPRS = 0x02
    }
}
