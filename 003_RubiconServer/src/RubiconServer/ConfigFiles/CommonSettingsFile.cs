/*
 * Packages the menu settings as a binary file with a fixed file id and handler id. The
 * constructors only forward to the base.
 */
using RubiconServer.Configurations.CommonSettings;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public class CommonSettingsFile : AbstractFile<CommonSettings>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override FileID FileID => FileID.CommonSettings;
        public override ushort FileHID => 0xFFFF;
        public override string Description => "Настройки меню";
        /// <summary>
        /// Unlike most files here, the version can be set; it starts at 2.
        /// </summary>
        public override ushort FileVersion { get; set; } = 2;

        public CommonSettingsFile(CommonSettings commonSettings) : base(commonSettings) { }
        public CommonSettingsFile(byte[] data) : base(data) { }

       
    }
}
