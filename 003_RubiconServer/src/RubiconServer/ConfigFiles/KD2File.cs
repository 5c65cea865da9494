/*
 * Packages a KD2 device as a data file with version 1. The file id and handler id are read from
 * the wrapped device on each access, and both constructors only forward their argument.
 */
using RubiconServer.Configurations;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    class KD2File : AbstractFile<KD2>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID)ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;

        public KD2File(KD2 kd2) : base(kd2)
        {
        }

        public KD2File(byte[] data) : base(data)
        {
        }
    }
}
