/*
 * Presents an SKSHS04 device as a version 1 data file whose FileID and handler ID are read from
 * the device; both constructors hand off to the base class.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class SKSHS04File: AbstractFile<SKSHS04>
    {
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override ushort FileVersion => 1;
        public override FileID FileID => (FileID) ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;

        public SKSHS04File(SKSHS04 hw): base(hw)
        {
            
        }
        public SKSHS04File(byte[] data): base(data)
        {
            
        }
    }
}
