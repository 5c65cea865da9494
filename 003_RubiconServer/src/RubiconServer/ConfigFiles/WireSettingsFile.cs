/*
 * Maps address wire settings to a version 2 binary file. Its FileID is WIRE_V2 offset by the wire
 * number, and parsing takes the low four bits of FileID back as WireNumber; the description shows
 * the wire number.
 */
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    public sealed class WireSettingsFile: AbstractFile<WireSettings>
    {
        public override ushort FileVersion => 2;

        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public override ushort FileHID => 0xffff;

        public override string Description => $"Настройка адресного шлейфа {ConfigObject?.WireNumber}";
        
        public WireSettingsFile(WireSettings wireSettings) : base(wireSettings)
        {
            FileID = FileID.WIRE_V2 + wireSettings.WireNumber;
        }

        public WireSettingsFile(byte[] data) : base(data)
        {
            // Runs after the base constructor, so FileID and ConfigObject must already be set from
            // the data; only the low nibble is kept, so WireNumber ranges from 0 to 15.
            ConfigObject.WireNumber = (byte)((ushort)FileID & 0b0000_1111);
        }
    }
}
