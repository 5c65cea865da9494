/*
 * Network device type with a single configuration byte, brightness, stored right after the 4-byte
 * NetDevice header. New instances start at brightness 3.
 */
using RubiconServer.Attributes;
using RubiconServer.Enums;
using System.ComponentModel;

namespace RubiconServer.Configurations.Devices.Net
{
    public sealed class BIS01 : NetDevice
    {
        private const byte DATALENGTH = 1;
        public override NetDevType Type => NetDevType.BIS_01;

        [NDescription("Яркость дисплея"), Category(""), DefaultValue(ushort.MaxValue)]
        public byte Brightness
        {
            get => Data[HeaderSize];
            set => Data[HeaderSize] = value;
        }

        public BIS01() : base(DATALENGTH)
        {
            Brightness = 3;
        }

        public BIS01(byte[] data) : base(data)
        {
        }
    }
}
