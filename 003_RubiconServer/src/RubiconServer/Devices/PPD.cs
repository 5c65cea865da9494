/*
 * Models a PPD01 device with a 2-byte payload after the header: byte 0 holds the brightness and
 * bit 0 of byte 1 the extinguishing-start flag. A new device starts at brightness 3; one built
 * from bytes keeps what they contain.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;

namespace RubiconServer.Devices
{
    public sealed class PPD : NetDevice
    {
        private const int DATALENGTH = 2;

        public PPD()
            : base(DATALENGTH)
        {
            Brightness = 3;
        }
        public PPD(byte[] data)
          : base(data)
        {
        }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.PPD01;
            }
        }

        public byte Brightness
        {
            get
            {
                return Data[HeaderSize];
            }
            set
            {
                Data[HeaderSize] = value;
            }
        }

        public bool StartExtinguishing
        {
            get
            {
                return Data[HeaderSize + 1].GetBit(0);
            }
            set
            {
                // Only bit 0 changes; the other seven bits of this byte are preserved.
                Data[HeaderSize + 1] = Data[HeaderSize + 1].SetBit(0, value);
            }
        }
    }
}
