/*
 * Configuration image of an IP-connected control panel. After the 4-byte header come the remote
 * IPv4 address, the poll interval, the remote port, a reserved field and 32 area entries of 4
 * bytes each, 144 bytes in all. The serial constructor builds a fresh image with defaults; the
 * byte-array constructor wraps existing bytes.
 */
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Utils;
using System;
using System.Net;
using System.Text;

namespace RubiconServer.Configurations.Devices.IP
{
    public sealed class IpPpk : IpDeviceBase
    {
        /// <summary>
        ///  количество разделов
        /// </summary>
        private const int IPPPK_MAXIMIM_AREAS = 32;

        private const int DATALENGTH = 140;

        /// <summary>
        /// Offsets after the header: 4..7 address, 8..11 interval, 12..13 port, 14..15 reserved,
        /// 16..143 area entries.
        /// </summary>
        private const int STARTINDEX = 4;

        private const ushort DEFAULTPORT = 2001;
        private const ushort DEFAULTINTERVAL = 1000;
        public IPAddress RemoteIp
        {
            get
            {
                byte[] ip = new byte[4];
                Utils.Utils.CopyArray(Data, ip, STARTINDEX, 0, ip.Length);
                return new IPAddress(ip);
            }
            set
            {
                Utils.Utils.CopyArray(value.GetAddressBytes(), Data, 0, STARTINDEX);
            }
        }
        public uint Interval
        {
            get => BitConverter.ToUInt32(Data, 8);
            set
            {
                // Values below 100 throw instead of being clamped.
                if (value < 100)
                    throw new ArgumentOutOfRangeException(nameof(value), "Значение 'Интервал опроса' должно быть больше 100 мс.");
                Utils.Utils.CopyArray(BitConverter.GetBytes(value), Data, 0, 8);
            }
        }
        public ushort RemotePort
        {
            get => BitConverter.ToUInt16(Data, 12);
            set => Utils.Utils.CopyArray(BitConverter.GetBytes(value), Data, 0, 12);
        }
        private ushort Rezerv { get => BitConverter.ToUInt16(Data, 14); set => Utils.Utils.CopyArray(BitConverter.GetBytes(value), Data, 0, 14); }

        public NDID[] Ndids { get; private set; }



        public IpPpk(byte[] data) : base(data)
        {
            HwType = NetDevType.PPK;
            initNdids();
        }
        /// <summary>
        /// The HID-taking base constructor sizes Data through the GetDataLength override, so the
        /// defaults below write into a 144-byte buffer.
        /// </summary>
        public IpPpk(ushort serial) : base(new HID(NetDevType.PPK, serial))
        {
            HwType = NetDevType.PPK;
            setDefaultProperties();
        }
        private void setDefaultProperties()
        {
            Interval = DEFAULTINTERVAL;
            RemotePort = DEFAULTPORT;
            initNdids();
        }

        protected override int GetDataLength()
        {
            return base.GetDataLength() + DATALENGTH;
        }

        /// <summary>
        /// Always allocates 32 slots but fills them only when the buffer is exactly 144 bytes;
        /// otherwise every slot stays null. Slot i reads the 4 bytes at 16 + i * 4, so slot 31 ends
        /// at byte 143.
        /// </summary>
        private void initNdids()
        {
            Ndids = new NDID[IPPPK_MAXIMIM_AREAS];
            try
            {
                if (Data == null || Data.Length != base.GetDataLength() + DATALENGTH)
                    return;
                for (int i = 0; i < IPPPK_MAXIMIM_AREAS; i++)
                {
                    Ndids[i] = new(Data, 16 + i * 4);
                }
            }
            catch 
            {
            }
        }
    }
}
