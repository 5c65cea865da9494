using System;
using System.Linq;

namespace RubiconServer.Structs
{
    /// <summary>
    /// Firmware version of a network device. Chosen, not known: GET_SU_VERSION (0x73) asks with
    /// the device's file id (u16 LE); the reply is u32 version, u32 build and u32 seconds since
    /// 2000-01-01, the first three fields of the panel's FirmwareVersion.
    /// </summary>
    [Serializable]
    public struct SUVersion
    {
        public uint Version { get; set; }
        public uint Build { get; set; }
        public DateTime Time { get; set; }

        public SUVersion(byte[] data) : this()
        {
            Version = BitConverter.ToUInt32(data, 0);
            Build = BitConverter.ToUInt32(data, 4);
            Time = RunModule.Utils.RUBICON_START_TIME.AddSeconds(BitConverter.ToUInt32(data, 8));
        }

        internal byte[] GetBytes()
        {
            return BitConverter.GetBytes(Version).Concat(BitConverter.GetBytes(Build))
                .Concat(BitConverter.GetBytes((uint)(Time - RunModule.Utils.RUBICON_START_TIME).TotalSeconds)).ToArray();
        }
    }
}
