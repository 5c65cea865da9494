/*
 * Packages the periphery mode settings as a binary file with version 1, a fixed file id and a
 * fixed handler id. It can be built either from a periphery settings object or from raw bytes.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public class PeripheryConfFile : AbstractFile<PeripheryConf>
    {
        public override ushort FileHID => 0xFFFF;

        public override ushort FileVersion => 1;

        public override FileID FileID => FileID.PERIPHERY_CONF;

        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public override string Description => "Режим периферии";

        public PeripheryConfFile(PeripheryConf periphery) : base(periphery)
        {
            var c = ConfigObject;
        }
        public PeripheryConfFile(byte[] data) : base(data)
        {

        }
    }
}
