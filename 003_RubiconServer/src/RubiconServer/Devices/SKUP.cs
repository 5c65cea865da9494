/*
 * Maps a device's two payload bytes: a Time value in the first, and four output on/off flags in
 * bits 0–3 of the second. A newly built device gets Time 3 with all outputs on, while one built
 * from a buffer keeps the stored bytes.
 */
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;

namespace RubiconServer.Devices
{
    public sealed class SKUP : NetDevice
    {
        private const int DATALENGTH = 2;
        public SKUP() : base(DATALENGTH) { setDefaultProperties(); }
        public SKUP(byte[] data) : base(data) { }

        public byte Time
        {
            get => Data[HeaderSize];
            set => Data[HeaderSize] = value;
        }

        public bool Output1
        {
            // Each OutputN tests its own bit with a mask. Setting ORs the bit in, and clearing
            // ANDs with the inverted mask so the other bits survive.
            get => (Data[HeaderSize + 1] & 0x01) > 0;
            set
            {
                if (value)
                    Data[HeaderSize + 1] |= 0x01;
                else
                    Data[HeaderSize + 1] &= 0xFE;
            }
        }
        public bool Output2
        {
            get => (Data[HeaderSize + 1] & 0x02) > 0;
            set
            {
                if (value)
                    Data[HeaderSize + 1] |= 0x02;
                else
                    Data[HeaderSize + 1] &= 0xFD;
            }
        }
        public bool Output3
        {
            get => (Data[HeaderSize + 1] & 0x04) > 0;
            set
            {
                if (value)
                    Data[HeaderSize + 1] |= 0x04;
                else
                    Data[HeaderSize + 1] &= 0xFB;
            }
        }
        public bool Output4
        {
            get => (Data[HeaderSize + 1] & 0x08) > 0;
            set
            {
                if (value)
                    Data[HeaderSize + 1] |= 0x08;
                else
                    Data[HeaderSize + 1] &= 0xF7;
            }
        }

        private void setDefaultProperties()
        {
            // Once all four outputs are set, the second byte's low nibble is 0x0F.
            Time = 3;
            Output1 = true;
            Output2 = true;
            Output3 = true;
            Output4 = true;
        }

        public override NetDevType Type => NetDevType.SKUP;
    }
}
