/*
 * Packages a PU03 device as a data file with version 2. The file id and handler id are read from
 * the wrapped object on every access, and the constructors only forward their argument.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    class PUO03File : AbstractFile<PU03>
    {
        public override ushort FileVersion => 2;
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID)ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;

        public PUO03File(PU03 hw) : base(hw) { }

        public PUO03File(byte[] data) : base(data)
        {
        }
    }
}
