/*
 * Presents an SKUP device as a version 1 data file, taking FileID and handler ID from the device;
 * the base class handles construction from the device or from raw bytes.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class SKUPFile: AbstractFile<SKUP>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID) ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;

        public SKUPFile(SKUP hw): base(hw)
        {
        }
        public SKUPFile(byte[] data): base(data)
        {
        }
    }
}
