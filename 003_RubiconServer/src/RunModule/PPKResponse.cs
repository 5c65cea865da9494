/*
 * Common base for PPK responses: it fixes the device type to PPK and adds the state word and
 * return code that both PPK parsers read from the body.
 */
using System.Collections.Generic;

namespace RunModule
{
    internal abstract class PPKResponse : BaseResponse
    {
        internal readonly Protocol.StateWord State;
        internal readonly Protocol.ReturnCodes ReturnCode;

        protected PPKResponse(ushort serial, Protocol.StateWord stateWord, Protocol.Commands baseCommand, Protocol.ReturnCodes returnCode, IEnumerable<byte> data)
            : base(Protocol.NetDevTypes.PPK, serial, baseCommand, data)
        {
            State = stateWord;
            ReturnCode = returnCode;
        }
    }
}
