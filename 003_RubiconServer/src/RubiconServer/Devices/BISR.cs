/*
 * Models a BIS net device whose payload is one byte after the shared header, holding its
 * brightness. A new device starts at brightness 3, while one built from received bytes keeps the
 * brightness stored in them.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using System;

namespace RubiconServer.Devices
{
    public sealed class BISR : NetDevice
    {
        private const int DATALENGTH = 1;

        public BISR()
            : base(DATALENGTH)
        {
            Brightness = 3;
        }

        public BISR(byte[] data)
            : base(data)
        {

        }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.BIS;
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
    }
}
