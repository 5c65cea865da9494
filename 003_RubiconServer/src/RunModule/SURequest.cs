/*
 * Request for any device type chosen by the caller, unlike PPKRequest, which fixes it to PPK.
 * Construction and framing otherwise come from BaseRequest.
 */
using System.Collections.Generic;

namespace RunModule
{
    internal sealed class SURequest : BaseRequest
    {
        internal SURequest(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands command)
            : base(netDevType, serial, command)
        {
        }
        internal SURequest(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands command, params byte[] data)
            : base(netDevType, serial, command, data)
        {
        }
        internal SURequest(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands command, IEnumerable<byte> data)
            : base(netDevType, serial, command, data)
        {
        }
    }
}
