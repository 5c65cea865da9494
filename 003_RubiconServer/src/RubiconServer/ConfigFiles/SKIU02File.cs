/*
 * Presents an SKIU02 device as a version 1 data file, taking FileID and handler ID from the
 * device; building from the device or from bytes is done by the base class.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class SKIU02File: AbstractFile<SKIU02>
    {
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override ushort FileVersion => 1;
        public override FileID FileID => (FileID) ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;
        
        public SKIU02File(SKIU02 hw) : base(hw)
        {
            
        }
        public SKIU02File(byte[] data): base(data)
        {
            
        }
    }
}
