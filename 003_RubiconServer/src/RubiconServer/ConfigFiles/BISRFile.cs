/*
 * Packages a BISR device as a data file with version 1. The file id, handler id and description
 * (the device HID as text) are all read live from the wrapped object, and both constructors only
 * pass their argument to the base.
 */
using RubiconServer.Configurations;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    /// <summary>
    /// БИС-Р
    /// </summary>
    [Serializable]
    class BISRFile : AbstractFile<BISR>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_DATA;

        public override ushort FileHID => ConfigObject.HandlerID;

        public override string Description => ConfigObject.HID.ToString();

        public override FileID FileID => (FileID)ConfigObject.FileID;

        public BISRFile(BISR hw) : base(hw)
        {
        }

        public BISRFile(byte[] data) : base(data)
        {
        }
    }
}
