/*
 * Presents an SKSHS01 device as a version 1 data file, with FileID and handler ID taken from the
 * device and construction from the device or raw bytes done by the base.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class SKSHS01File: AbstractFile<SKSHS01>
    {
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override ushort FileVersion => 1;
        public override FileID FileID => (FileID) ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;

        public SKSHS01File(SKSHS01 hw): base(hw)
        {
            
        }
        public SKSHS01File(byte[] data): base(data)
        {
            
        }
    }
}
