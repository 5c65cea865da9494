/*
 * Exposes a sixteen-wire device's settings as sixteen wire-type bytes laid out one after another
 * behind NetDevice's header. Each WireTypeN property is a direct view onto Data, so a change lands
 * in the buffer at once and there is no separate save step. A device built from an existing buffer
 * simply reads whatever bytes it already holds.
 */
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;

namespace RubiconServer.Devices
{
    public sealed class SKSHS16 : NetDevice
    {
        /// <summary>
        /// One byte per wire, so the payload length equals WIRES_NUM.
        /// </summary>
        private const int DATALENGTH = 16;
        public const int WIRES_NUM = 16;

        /// <summary>
        /// Neither constructor assigns wire types; they take whatever the buffer holds.
        /// </summary>
        public SKSHS16() : base(DATALENGTH) { }
        public SKSHS16(byte[] data) : base(data) { }

        public override NetDevType Type => NetDevType.SKSHS16;
        /// <summary>
        /// WireTypeN sits at HeaderSize + N − 1, so WireType1 is at +0.
        /// </summary>
        public byte WireType1
        {
            get => Data[HeaderSize];
            set => Data[HeaderSize] = value;
        }
        public byte WireType2
        {
            get => Data[HeaderSize+1];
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
        public byte WireType5
        {
            get => Data[HeaderSize + 4];
            set => Data[HeaderSize + 4] = value;
        }
        public byte WireType6
        {
            get => Data[HeaderSize + 5];
            set => Data[HeaderSize + 5] = value;
        }
        public byte WireType7
        {
            get => Data[HeaderSize + 6];
            set => Data[HeaderSize + 6] = value;
        }
        public byte WireType8
        {
            get => Data[HeaderSize + 7];
            set => Data[HeaderSize + 7] = value;
        }

        /// <summary>
        /// WireType9 to WireType12 cover offsets +8 to +11.
        /// </summary>
        public byte WireType9
        {
            get => Data[HeaderSize + 8];
            set => Data[HeaderSize + 8] = value;
        }
        public byte WireType10
        {
            get => Data[HeaderSize + 9];
            set => Data[HeaderSize + 9] = value;
        }
        public byte WireType11
        {
            get => Data[HeaderSize + 10];
            set => Data[HeaderSize + 10] = value;
        }
        public byte WireType12
        {
            get => Data[HeaderSize + 11];
            set => Data[HeaderSize + 11] = value;
        }

        public byte WireType13
        {
            get => Data[HeaderSize + 12];
            set => Data[HeaderSize + 12] = value;
        }
        public byte WireType14
        {
            get => Data[HeaderSize + 13];
            set => Data[HeaderSize + 13] = value;
        }

        /// <summary>
        /// The pattern ends with WireType16 at offset +15, the last payload byte.
        /// </summary>
        public byte WireType15
        {
            get => Data[HeaderSize + 14];
            set => Data[HeaderSize + 14] = value;
        }
        public byte WireType16
        {
            get => Data[HeaderSize + 15];
            set => Data[HeaderSize + 15] = value;
        }
    }
}
