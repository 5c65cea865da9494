using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    /// <summary>
    /// Wire details of the panel protocol that the frames and commands rest on. Where the code gave
    /// no definition, the one written here is chosen, not known (each says so); the panel stand-in
    /// uses these same definitions.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Zero point of every panel time value (firmware time, event time, Clock).
        /// </summary>
        internal static readonly DateTime RUBICON_START_TIME = new DateTime(2000, 1, 1);

        /// <summary>
        /// Frame CRC over the unescaped bytes from the first start byte to the last body byte.
        /// Chosen, not known: CRC-16/MODBUS (reflected polynomial 0xA001, initial value 0xFFFF).
        /// </summary>
        internal static ushort CalcCrc(List<byte> data)
        {
            ushort crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// SYNC (login) payload. Chosen, not known: the root PIN (u32 LE) followed by the second
        /// argument (i32 LE); the panel refuses a PIN other than its own.
        /// </summary>
        internal static byte[] CalcHandshakeData(uint rootPin, int value)
        {
            return BitConverter.GetBytes(rootPin).Concat(BitConverter.GetBytes(value)).ToArray();
        }

        /// <summary>
        /// RTC_WORK read request {5, 1} (clock attribute 5, operation 1) as the code sends it; the
        /// reply carries the packed time (Clock.PackTime, u32 LE) at RTC_TIME_OFFSET.
        /// </summary>
        internal static readonly byte[] RTC_READ = { 5, 1 };
        internal const int RTC_TIME_OFFSET = 2;

        /// <summary>
        /// RTC_WORK set request. Chosen, not known: clock attribute 5, operation 2, then the packed
        /// time (u32 LE), i.e. the layout of the read reply.
        /// </summary>
        internal static byte[] GetRtcSetData(uint packedTime)
        {
            return new byte[] { RTC_READ[0], 2 }.Concat(BitConverter.GetBytes(packedTime)).ToArray();
        }

        /// <summary>
        /// FILE_LIST request. Chosen, not known: first and last file id (u16 LE each); the reply is
        /// a run of RubiconFileInfo entries with ids from the first on, empty when none is left.
        /// </summary>
        internal static byte[] GetFileListData(ushort from, ushort to)
        {
            return BitConverter.GetBytes(from).Concat(BitConverter.GetBytes(to)).ToArray();
        }

        /// <summary>
        /// REMOVE_FILE request. Chosen, not known: the file id (u16 LE); the reply has no payload
        /// (OK, or FILENOTFOUND). A group id is never sent: PPKConnection.RemoveConfiguration lists
        /// the group's files and removes each.
        /// </summary>
        internal static byte[] GetRemoveFileData(ushort fileId)
        {
            return BitConverter.GetBytes(fileId);
        }

        /// <summary>
        /// USER write and delete requests. Chosen, not known, after the read request [1][u16
        /// number]: write = [2][user record as User.GetData() gives it], delete = [3][u16 number];
        /// the replies have no payload (OK, or USERNOTFOUND).
        /// </summary>
        internal static byte[] GetUserWriteData(byte[] userRecord)
        {
            return new[] { (byte)RubiconServer.Enums.USER_CMD.WRITE }.Concat(userRecord).ToArray();
        }

        internal static byte[] GetUserDeleteData(ushort number)
        {
            return new[] { (byte)RubiconServer.Enums.USER_CMD.DELETE }.Concat(BitConverter.GetBytes(number)).ToArray();
        }

        /// <summary>
        /// Kind of an object from its NetID (the u16 after the serial in an SNID), after the id
        /// ranges the configuration uses: scripts 0x3xxx, areas 0x4xxx, net devices 0x5xxx, access
        /// levels 0x60xx, calendar 0x6200 and time zones 0x62xx, IP devices 0x7xxx, address loops
        /// 0xAxxx/0xBxxx, radio devices 0xFxxx, the panel itself 0. index is the id within its
        /// range. Any other NetID is unknown.
        /// </summary>
        internal static bool TryGetNetIDParams(ushort netID, out Protocol.SystemSNIDTypes sysType, out ushort index)
        {
            index = (ushort)(netID & 0x0FFF);
            switch (netID >> 12)
            {
                case 0x0:
                    sysType = Protocol.SystemSNIDTypes.KERNEL;
                    return netID == 0;
                case 0x3:
                    sysType = Protocol.SystemSNIDTypes.SCRIPT;
                    return true;
                case 0x4:
                    sysType = Protocol.SystemSNIDTypes.AREAS;
                    return true;
                case 0x5:
                    sysType = Protocol.SystemSNIDTypes.NDS;
                    return true;
                case 0x6:
                    index = (ushort)(netID & 0xFF);
                    sysType = netID < 0x6100 ? Protocol.SystemSNIDTypes.ACCESS_LEVEL
                        : netID == 0x6200 ? Protocol.SystemSNIDTypes.CALENDAR
                        : Protocol.SystemSNIDTypes.TIME_ZONE;
                    return netID < 0x6100 || (netID >= 0x6200 && netID < 0x6300);
                case 0x7:
                    sysType = Protocol.SystemSNIDTypes.IP_DEVICE_CONF;
                    return true;
                case 0xA:
                case 0xB:
                    sysType = Protocol.SystemSNIDTypes.ADDR_DEVICES_P2;
                    return true;
                case 0xF:
                    sysType = Protocol.SystemSNIDTypes.TALRALIA_WIRELESS;
                    return true;
                default:
                    sysType = Protocol.SystemSNIDTypes.AREAS;
                    return false;
            }
        }
    }
}
