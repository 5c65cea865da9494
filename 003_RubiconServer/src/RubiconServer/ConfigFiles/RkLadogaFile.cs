/*
 * Packages an RkLadoga device as a data file with version 1. The file id and handler id are read
 * from the wrapped object on each access, and both constructors only forward their argument to the
 * base.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    class RkLadogaFile : AbstractFile<RkLadoga>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override FileID FileID => (FileID)ConfigObject.FileID;
        public override ushort FileHID => ConfigObject.HandlerID;

        public RkLadogaFile(RkLadoga hw) : base(hw) { }

        public RkLadogaFile(byte[] data) : base(data)
        {
        }
    }
}
