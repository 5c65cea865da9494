/*
 * Wraps a TI device as a version 1 data file, with FileID and handler ID taken from the device;
 * both constructors only hand off to the base class.
 */
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    internal class TIFile: AbstractFile<TI>
    {
        public override ushort FileVersion => 1;

        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID)ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;
        
        public TIFile(TI hw): base(hw)
        {
            
        }
        public TIFile(byte[] data): base(data)
        {
            
        }
    }
}
