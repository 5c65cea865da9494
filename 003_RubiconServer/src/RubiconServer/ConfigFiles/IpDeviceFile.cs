/*
 * Abstract base for IP device files of any config object type. It marks them as data files and
 * gives them a shared description. The handler id is settable with a starting value of 0x7000, and
 * the file id is left to subclasses.
 */
using RubiconServer.Configurations;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public abstract class IpDeviceFile<T> : AbstractFile<T> where T : ConfigObjectBase
    {
        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override ushort FileHID { get; set; } = 0x7000;
        public override string Description => "Сетевое IP устройство";


        public IpDeviceFile(T hardware) : base(hardware) { }
        public IpDeviceFile(byte[] data) : base(data) { }
    }
}
