/*
 * Packages a BIS01 device object as a data file with version 1. The file id, handler id and
 * description are read from the wrapped object each time, so they follow any change to it.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    /// <summary>
    /// Трансформатор шлейфа
    /// </summary>
    [Serializable]
    class BIS01File : AbstractFile<BIS01>
    {
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override ushort FileVersion => 1;

        /// <summary>
        /// The file id is derived from ConfigObject on every read rather than stored in the file.
        /// </summary>
        public override FileID FileID => (FileID)ConfigObject.FileID;

        public override ushort FileHID => ConfigObject.HandlerID;

        public override string Description => ConfigObject.HID.ToString();

        public BIS01File(BIS01 hw) : base(hw)
        {


        }
        public BIS01File(byte[] data) : base(data)
        {


        }
    }
}
