using System;

namespace RubiconServer.SNIDs
{
    /// <summary>
    /// Mutable 6-byte object identifier over a byte buffer: u32 serial number (LE) at Index, u16
    /// object ID (LE) at Index + 4. Built over a config buffer it reads and writes that buffer in
    /// place. The byte layout agrees with RunModule.SNID (index byte, serial, net type, NetID).
    /// </summary>
    public class SNID
    {
        public const int DATALENGTH = 6;

        public byte[] Data { get; }

        public int Index { get; }

        public uint SerialNumber
        {
            get => BitConverter.ToUInt32(Data, Index);
            set => BitConverter.GetBytes(value).CopyTo(Data, Index);
        }

        public ushort ID
        {
            get => BitConverter.ToUInt16(Data, Index + 4);
            set => BitConverter.GetBytes(value).CopyTo(Data, Index + 4);
        }

        public SNID() : this(0u, 0) { }

        /// <summary>
        /// A network device's complex ID (type, serial, low byte) is the serial-number part; ID 0.
        /// </summary>
        public SNID(uint complexId) : this(complexId, 0) { }

        public SNID(uint serialNumber, ushort id)
        {
            Data = new byte[DATALENGTH];
            SerialNumber = serialNumber;
            ID = id;
        }

        public SNID(byte[] data, int offset)
        {
            Data = data;
            Index = offset;
        }
    }
}
