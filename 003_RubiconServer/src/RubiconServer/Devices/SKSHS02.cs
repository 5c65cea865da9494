/*
 * Declares a device type that passes a payload length of zero, so it adds only its Type.
 */
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;

namespace RubiconServer.Devices
{
    public sealed class SKSHS02 : NetDevice
    {
        public override NetDevType Type => NetDevType.SKSHS02;

        public SKSHS02() : base(0) { }
        public SKSHS02(byte[] data) : base(data) { }
    }
}
