/*
 * Holds the RS-485 bus settings as a byte image: an 8-byte header followed by one 4-byte entry per
 * device. The data constructor parses the entries into Devices, and the parameterless one starts a
 * 32-byte image with defaults. SetDataByDevices must be called after Devices is edited, to rebuild
 * the image from the list.
 */
using RubiconServer.Configurations.Devices.Net;
using System.Collections.Generic;
using System;

namespace RubiconServer.Configurations.RS485
{
    using Enums;
    public sealed class RS485Settings : ConfigObjectBase
    {
        internal const FileID FILEID = FileID.RS485_CONF;
        protected override ConfigType ConfigType { get { return ConfigType.PPK; } }


        /// <summary>
        /// Size of a new image; its count field is zero, so the bytes past the header hold no
        /// devices until SetDataByDevices rebuilds the image.
        /// </summary>
        public const int EMPTYDATALENGTH = 32;

        /// <summary>
        /// Set only through deviceCount inside SetDataByDevices and read by getDataLength; the data
        /// constructor leaves it at zero.
        /// </summary>
        private ushort _deviceCount;

        private ushort _res;

        public UInt16 Speed
        {
            get { return BitConverter.ToUInt16(Data, 0); }
            set { BitConverter.GetBytes(value).CopyTo(Data, 0); }
        }

        public UInt16 TimeOut
        {
            get { return BitConverter.ToUInt16(Data, 4); }
            set { BitConverter.GetBytes(value).CopyTo(Data, 4); }
        }

        private UInt16 Res
        {
            get { return BitConverter.ToUInt16(Data, 6); }
            set
            {
                _res = value;
                BitConverter.GetBytes(value).CopyTo(Data, 6);
            }
        }

        private ushort deviceCount
        {
            get { return _deviceCount; }
            set
            {
                _deviceCount = value;
                BitConverter.GetBytes(value).CopyTo(Data, 2);
            }
        }

        public List<NetDevice> Devices
        {
            get;
            set;
        }

        private Int32 getDataLength()
        {
            // Header plus 4 bytes per device; for example, 3 devices give 8 + 12 = 20 bytes.
            return 8 + _deviceCount * 4;
        }

        public RS485Settings(byte[] data) : base(data)
        {
            initDevices();
        }

        public RS485Settings() : base(new byte[EMPTYDATALENGTH])
        {
            setDefaultProperties();
        }

        private void initDevices()
        {
            if (Data == null)
                return;
            Devices = new List<NetDevice>();

            // The count sits in header bytes 2-3, and entry i starts at 8 + i * 4.
            UInt16 count = BitConverter.ToUInt16(Data, 2);

            for (ushort i = 0; i < count; i++)
            {
                var data = new Byte[4];

                Array.Copy(Data, 8 + i * 4, data, 0, data.Length);
                var dev = new NetDevice(data);
                Devices.Add(dev);
            }
        }

        private void setDefaultProperties()
        {
            Devices = new List<NetDevice>();

            Speed = 19200;
            TimeOut = 100;
        }

        internal void SetDataByDevices()
        {
            if (Devices == null)
                Devices = new List<NetDevice>();

            // Writes the count into header bytes 2-3 before the header is copied, so the new image
            // agrees with the list.
            deviceCount = (ushort)Devices.Count;

            var netDeviceDataLength = 4;

            var dataToSet = new Byte[getDataLength()];

            // Writes the last value given to Res back into bytes 6-7; that value is zero unless
            // Res was set earlier.
            Res = _res;

            var i = 0;

            Array.Copy(Data, 0, dataToSet, 0, 8);

            foreach (NetDevice netDevice in Devices)
            {
                var newConfig = netDevice.HID.GetData();
                // Only the first 4 bytes of each device's HID data are kept, so GetData must
                // return at least 4 bytes.
                Array.Copy(newConfig, 0, dataToSet, 8 + i * netDeviceDataLength, netDeviceDataLength);
                i += 1;
            }

            Data = dataToSet;
        }

    }
}
