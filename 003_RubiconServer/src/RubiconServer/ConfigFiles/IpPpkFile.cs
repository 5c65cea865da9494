/*
 * Packages an IP PPK device with version 1 and keeps its file id and the object's FileID in step.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Devices.IP;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public sealed class IpPpkFile : IpDeviceFile<IpPpk>
    {
        public override ushort FileVersion => 1;

        public IpPpkFile(IpPpk ppk) : base(ppk)
        {
            // An object whose FileID is 0 gets IpDeviceBase.FIRST_FILE_ID as its file id instead
            // of zero.
            FileID = (FileID)(ppk.FileID == 0 ? IpDeviceBase.FIRST_FILE_ID : ppk.FileID);
        }

        public IpPpkFile(byte[] data) : base(data)
        {
            // When parsed from bytes, the object takes its FileID from the file.
            ConfigObject.FileID = (ushort)FileID;
        }
    }
}
