/*
 * Byte file-kind codes: binary is 0x00 and data is 0x04.
 */
namespace RubiconServer.Enums
{
    public enum FileType : byte
    {
        FILE_TYPE_DATA = 0x04,
        FILE_TYPE_BIN = 0x00,
    }
}
