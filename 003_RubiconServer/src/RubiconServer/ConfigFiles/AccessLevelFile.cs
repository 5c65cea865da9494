/*
 * Packages one access level as a binary file with version 1. The level's byte ID follows the low
 * byte of the file id, whether the file is built from raw bytes or from the object.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public sealed class AccessLevelFile : AbstractFile<AccessLevel>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public override ushort FileVersion => 1;
        public override string Description => "Уровень доступа " + ConfigObject.Name;

        public override byte[] FileData
        {
            get => base.FileData;
            set
            {
                base.FileData = value;
                // Casting to byte keeps only the low eight bits, so the OR with 0x6000 does not
                // change the result. For example, FileID 0x6005 gives ID 0x05, the same value the
                // byte constructor derives with & 0xFF.
                ConfigObject.ID = (byte)((ushort)FileID | 0x6000);
            }
        }

        public AccessLevelFile(byte[] data) : base(data)
        {
            ConfigObject.ID = (byte)((ushort)FileID & 0xFF);
        }

        public AccessLevelFile(AccessLevel al) : base(al)
        {
            FileDataSize = (ushort)FileData.Length;
            // The file id is copied from the access level object, so it varies per level instead
            // of being a constant like the other settings files.
            FileID = (FileID)ConfigObject.FileID;
        }
    }
}
