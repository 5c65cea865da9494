using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    /// <summary>
    /// Panel response from a serial link: a master frame with no delimiters and no transaction
    /// number.
    /// </summary>
    internal class PPKSerialResponse : PPKResponse
    {
        private PPKSerialResponse(ushort serial, Protocol.StateWord stateWord, Protocol.Commands baseCommand, Protocol.ReturnCodes returnCode, IEnumerable<byte> data)
            : base(serial, stateWord, baseCommand, returnCode, data)
        { }
        internal static bool TryParse(List<byte> source, out PPKSerialResponse result)
        {
            result = null;
            if (!tryParse(source, Protocol.NetDevTypes.PPK, MASTER_FIRST_START_BYTE, MASTER_SECOND_START_BYTE, false, false, false, out var srd) || srd.Data.Count < 2)
                return false;

            // A 2-byte body has no return code and is reported as OK with empty data; a 3-byte body
            // carries a one-byte return code. Only bodies of 4 or more bytes carry data, which
            // starts at offset 4.
            var unknownCommand = srd.Data.Count == 2;
            var isBreakOrUnknownCommand = unknownCommand || srd.Data.Count == 3;

            result = new PPKSerialResponse(
                srd.Serial,
                (Protocol.StateWord)srd.Data[0],
                (Protocol.Commands)srd.Data[1],
                unknownCommand ? Protocol.ReturnCodes.OK : isBreakOrUnknownCommand ? (Protocol.ReturnCodes)srd.Data[2] : (Protocol.ReturnCodes)BitConverter.ToUInt16(srd.Data.GetRange(2, 2).ToArray(), 0),
                isBreakOrUnknownCommand ? Enumerable.Empty<byte>() : srd.Data.Skip(4));
            return true;
        }
    }
}
