/*
 * Packages the RS-232 settings as a binary file with version 1 and a fixed file id and handler id.
 * Construction from a settings object or from raw bytes goes straight to the base constructor.
 */
using RubiconServer.Configurations.RS232;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public class RS232SettingsFile : AbstractFile<RS232Settings>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override FileID FileID => FileID.RS232CONF;
        public override ushort FileHID => 0xFFFF;
        public override ushort FileVersion => 1;
        public override string Description => "Настройки RS-232";

        public RS232SettingsFile(RS232Settings rs232) : base(rs232)
        {

        }
        public RS232SettingsFile(byte[] data) : base(data)
        {

        }
    }
}
