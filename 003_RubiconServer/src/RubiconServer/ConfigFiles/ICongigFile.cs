/*
 * Describes a stored configuration file: its identifier, version, data size, checksum, type, data
 * bytes and text description. Only FileVersion is settable.
 */
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    public interface ICongigFile
    {
        FileID FileID { get; }
        ushort FileVersion { get; set; }
        ushort FileDataSize { get; }
        ushort CRC { get; }
        FileType FileType { get; }
        ushort FileHID { get; }
        byte[] FileData { get; }
        string Description { get; }
    }
}
