using RubiconServer.Configurations;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    /// <summary>
    /// Per-device file whose identifier and handler are read from the device object, so each unit
    /// gets its own file.
    /// </summary>
    [Serializable]
    class IBPFile : AbstractFile<IBP>
    {
        public override FileType FileType => FileType.FILE_TYPE_DATA;

        public override ushort FileVersion => 1;

        public override FileID FileID => (FileID)ConfigObject.FileID;

        public override ushort FileHID => ConfigObject.HandlerID;

        /// <summary>
        /// Файл основных настроек ИБП
        /// </summary>
        /// <param name="hw"></param>
        public IBPFile(IBP hw) : base(hw)
        {
        }

        /// <summary>
        /// Файл основных настроек ИБП
        /// </summary>
        /// <param name="data"></param>
        public IBPFile(byte[] data) : base(data)
        {
        }
    }
}
