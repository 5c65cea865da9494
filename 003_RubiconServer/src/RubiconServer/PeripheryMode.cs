/*
 * Byte modes using three bits; Mode4 sets all three (0b111) instead of continuing the 0, 1, 2
 * sequence.
 */
namespace RubiconServer
{
    public enum PeripheryMode : byte
    {
        Mode1 = 0b000,
        Mode2 = 0b001,
        Mode3 = 0b010,
        Mode4 = 0b111,
    }
}
