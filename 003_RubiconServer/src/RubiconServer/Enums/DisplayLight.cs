/*
 * Nine display light levels from 0x00 to 0xFF. DL1 and DL2 are 0x1F apart, and the rest are 0x20
 * apart.
 */
namespace RubiconServer.Enums
{
    public enum DisplayLight
    {
        DL1 = 0x00,
        DL2 = 0x1F,
        DL3 = 0x3F,
        DL4 = 0x5F,
        DL5 = 0x7F,
        DL6 = 0x9F,
        DL7 = 0xBF,
        DL8 = 0xDF,
        DL9 = 0xFF,
    }
}
