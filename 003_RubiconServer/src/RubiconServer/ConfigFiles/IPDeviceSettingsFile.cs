/*
 * Packages the Ethernet settings as a binary file with version 1 and a fixed file id and handler
 * id. It can be built either from a settings object or from raw bytes, and both paths go straight
 * to the base constructor.
 */
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public class IPDeviceSettingsFile : AbstractFile<IPDeviceSettings>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override FileID FileID => FileID.IP_CONF;

        public override ushort FileHID => 0xFFFF;

        public override ushort FileVersion => 1;

        public override string Description => "Настройки Ethernet";

        public IPDeviceSettingsFile(IPDeviceSettings ip) : base(ip)
        {

        }

        public IPDeviceSettingsFile(byte[] data) : base(data)
        {

        }


    }
}
