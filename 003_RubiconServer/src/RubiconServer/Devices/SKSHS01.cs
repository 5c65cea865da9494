/*
 * Exposes a four-wire device's settings as four wire-type bytes stored one after another behind
 * NetDevice's header, and each property reads and writes Data directly.
 */
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;

namespace RubiconServer.Devices
{
    public sealed class SKSHS01 : NetDevice
    {
        /// <summary>
        /// Matches the four WireType properties and the four payload bytes.
        /// </summary>
        private const byte WIRE_NUM = 4;
        private const int DATALENGTH = 4;

        public override NetDevType Type => NetDevType.SKSHS01;

        public SKSHS01() : base(DATALENGTH) { }
        public SKSHS01(byte[] data) : base(data) { }

        /// <summary>
        /// WireTypeN maps to offset HeaderSize + N − 1.
        /// </summary>
        public byte WireType1
        {
            get => Data[HeaderSize];
            set => Data[HeaderSize] = value;
        }
        public byte WireType2
        {
            get => Data[HeaderSize + 1];
            set => Data[HeaderSize + 1] = value;
        }
        public byte WireType3
        {
            get => Data[HeaderSize + 2];
            set => Data[HeaderSize + 2] = value;
        }
        public byte WireType4
        {
            get => Data[HeaderSize + 3];
            set => Data[HeaderSize + 3] = value;
        }
    }
}
