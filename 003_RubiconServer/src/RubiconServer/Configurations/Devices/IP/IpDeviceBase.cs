/*
 * Base for IP-connected devices whose byte image starts with a 4-byte HID header. Subclasses
 * extend the buffer by overriding GetDataLength. Device file IDs fall in 0x7001..0x7FFF.
 */
using RubiconServer.Enums;

namespace RubiconServer.Configurations.Devices.IP
{
    public abstract class IpDeviceBase : ConfigObjectBase
    {
        protected const int DATALENGTH = 4;
        public const ushort FIRST_FILE_ID = 0x7001;

        public const ushort LAST_FILE_ID = 0x7FFF;

        public HID Hid { get; set; }

        public ushort Serial
        {
            get => Hid.SerialNumber;
            set => Hid.SerialNumber = value;
        }

        public NetDevType HwType { get; protected set; }

        public ushort FileID { get; set; }
        

        protected IpDeviceBase() : base(new byte[DATALENGTH])
        {
            Hid = new(Data)
            {
                DeviceType = HwType
            };
        }

        protected IpDeviceBase(byte[] data) : base(data)
        {
            // The HID is read from the start of the given buffer.
            Hid = new(data);
        }

        protected IpDeviceBase(HID serialHid) : base(default)
        {
            // GetDataLength is virtual, so in a subclass this allocates the subclass's full length
            // before the HID is laid over it, for example 4 + 140 bytes for IpPpk.
            Data = new byte[GetDataLength()];
            Hid = new(Data)
            {
                DeviceType = serialHid.DeviceType,
                SerialNumber = serialHid.SerialNumber
            };
        }

        protected virtual int GetDataLength() => DATALENGTH;

        public override string ToString()
        {
            return Hid.ToString();
        }
    }
}
