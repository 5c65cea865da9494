/*
 * Wraps an SKIU01 device configuration as a version 1 data file whose file ID and handler ID come
 * from the wrapped device; the raw-bytes constructor leaves parsing to the base class.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class SKIU01File: AbstractFile<SKIU01>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID) ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;
        
        public SKIU01File(SKIU01 hw) : base(hw)
        {
            
        }
        public SKIU01File(byte[] data): base(data)
        {
            
        }
    }
}
