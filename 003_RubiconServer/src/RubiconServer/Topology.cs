/*
 * The low bit picks RING (0) or TWORAYS (1), and bit 7 adds BY_CURRENT; for example,
 * TWORAYS_BY_CURRENT is 0x81.
 */
namespace RubiconServer
{
    public enum Topology : byte
    {
        RING_BY_VOLTAGE = 0b000_00_000,
        TWORAYS_BY_VOLTAGE = 0b000_00_001,
        RING_BY_CURRENT = 0b000_00_000 + 0b10_000_000,
        TWORAYS_BY_CURRENT = 0b000_00_001 + 0b10_000_000,
    }
}
