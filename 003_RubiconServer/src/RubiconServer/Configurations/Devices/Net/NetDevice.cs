/*
 * Base for devices on the network bus. The byte image starts with a 4-byte HID header, and derived
 * types add their own bytes after HeaderSize. Device file IDs run 0x5001..0x5FFF under the fixed
 * handler 0x5000. Equality compares the whole image along with the IDs, name and type.
 */
using RubiconServer.Attributes;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RubiconServer.Configurations.Devices.Net
{
    public class NetDevice :  ConfigObjectBase, IEquatable<NetDevice>
    {
        public const ushort FIRST_DEVICE_ID = 0x5001;
        public const ushort LAST_DEVICE_ID = 0x5FFF;

        private const int DATALENGTH = 4;

        protected static int HeaderSize => DATALENGTH;

        public ushort HandlerID
        {
            get => 0x5000;
        }

        public virtual ushort SerialNumber
        {
            get => HID.SerialNumber;
            set => HID.SerialNumber = value;
        }


        public ushort FileID { get; set; }

        public virtual HID HID
        {
            // Each read builds a new HID over Data; the setter copies the HID's bytes into the
            // start of the buffer.
            get => new(Data);
            set
            {
                value.GetData().CopyTo(Data, 0);
            }
        }

        public virtual NetDevType Type { get; protected set; }

        public string Name
        {
            get => string.Format("{0} {1}", Type.GetString(), SerialNumber);
        }
        public NetDevice() : this(DATALENGTH)
        {
        }

        /// <summary>
        /// Type is virtual, so when init runs here a derived override such as BIS01's already
        /// supplies its own type. The serial number starts at 1.
        /// </summary>
        public NetDevice(int datalen) : base(new byte[GetDataLength(datalen)])
        {
            init();
        }

        public NetDevice(byte[] data) : base(data)
        {
            UpdateData();
        }

        public void UpdateData()
        {
            HID = new(Data);
        }
        private void init()
        {
            HID = new(Type, 1);
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name))
                return HID?.ToString() + " - " + Name;
            else
                return HID.ToString();
        }

        private static int GetDataLength(int len)
        {
            // Example: BIS01 passes 1, giving a 5-byte buffer.
            return len + HeaderSize;
        }

        public bool Equals(NetDevice other)
        {
            if (other == null)
                return false;
            return Data.SequenceEqual(other.Data) 
                && FileID == other.FileID
                && HandlerID == other.HandlerID
                && Name == other.Name
                && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NetDevice);
        }

        public override int GetHashCode()
        {
            // Uses the buffer length rather than its contents, so instances that are equal under
            // Equals always share a hash code.
            return (Data.Length, FileID, HandlerID, Name, Type).GetHashCode();
        }
    }
}
