/*
 * Declares a device type with a payload length of zero that adds only its Type.
 */
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;

namespace RubiconServer.Devices
{
    public class SKSHS04 : NetDevice
    {
        public override NetDevType Type => NetDevType.SKSHS04;

        public SKSHS04() : base(0) { }
        public SKSHS04(byte[] data) : base(data) { }
    }
}
