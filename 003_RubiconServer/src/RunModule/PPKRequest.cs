/*
 * Request whose device type is always PPK; the caller supplies only serial, command and optional
 * data, and the framing comes from BaseRequest.GetBytes.
 */
using System.Collections.Generic;

namespace RunModule
{
    internal sealed class PPKRequest : BaseRequest
    {
        internal PPKRequest(ushort serial, Protocol.Commands command)
            : base(Protocol.NetDevTypes.PPK, serial, command)
        {
        }
        internal PPKRequest(ushort serial, Protocol.Commands command, params byte[] data)
            : base(Protocol.NetDevTypes.PPK, serial, command, data)
        {
        }
        internal PPKRequest(ushort serial, Protocol.Commands command, IEnumerable<byte> data)
            : base(Protocol.NetDevTypes.PPK, serial, command, data)
        {
        }
    }
}
