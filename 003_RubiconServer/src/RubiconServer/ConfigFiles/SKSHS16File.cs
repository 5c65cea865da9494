/*
 * Wraps an SKSHS16 device as a version 1 data file with FileID and handler ID from the device, and
 * describes it by the text of the device's HID; wrapping and parsing happen in the base class.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class SKSHS16File: AbstractFile<SKSHS16>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID) ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;
        public override string Description => ConfigObject.HID.ToString();

        public SKSHS16File(SKSHS16 hw): base(hw)
        {
            
        }
        public SKSHS16File(byte[] data): base(data)
        {
            
        }
    }
}
