/*
 * Presents UDP server settings as a version 1 binary file with the fixed UDP_CONF ID and handler
 * ID 0xFFFF, described by the settings' own Description; the base class does all wrapping and
 * parsing.
 */
using RubiconServer.Configurations.UDP;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    public class UDPServerSettingsFile: AbstractFile<UDPServerSettings>
    {
        public override FileID FileID => FileID.UDP_CONF;

        public override ushort FileHID => 0xFFFF;

        public override string Description => ConfigObject.Description;

        public override ushort FileVersion => 1;

        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public UDPServerSettingsFile(UDPServerSettings udp): base(udp)
        {

        }
        public UDPServerSettingsFile(byte[] data) : base(data)
        {

        }
    }
}
