/*
 * Parses a PPK frame that uses slave start bytes and may follow filler bytes. The frame carries a
 * transaction number after the CRC and ends with a terminator byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    internal class PPKNetworkResponse : PPKResponse
    {
        internal ushort TransactionNumber { get; private set; }

        private PPKNetworkResponse(ushort address, Protocol.StateWord stateWord, Protocol.Commands baseCommand, Protocol.ReturnCodes returnCode, IEnumerable<byte> data, ushort transactionNumber)
            : base(address, stateWord, baseCommand, returnCode, data)
        {
            TransactionNumber = transactionNumber;
        }

        internal static bool TryParse(List<byte> source, out PPKNetworkResponse result)
        {
            result = null;
            // The body holds the state word at byte 0, the command at byte 1 and the return code
            // at bytes 2 to 3; a body under 4 bytes is rejected. Take asks for Count minus 2 bytes
            // while only Count minus 4 remain, so every byte after offset 4 is kept, e.g. a
            // 10-byte body gives 6 data bytes. TransactionNumber is set because both flags are
            // passed.
            if (!tryParse(source, Protocol.NetDevTypes.PPK, SLAVE_FIRST_START_BYTE, SLAVE_SECOND_START_BYTE, true, true, true, out var srd) || srd.Data.Count < 4)
                return false;

            result = new PPKNetworkResponse(
                srd.Serial,
                (Protocol.StateWord)srd.Data[0],
                (Protocol.Commands)srd.Data[1],
                (Protocol.ReturnCodes)BitConverter.ToUInt16(srd.Data.GetRange(2, 2).ToArray(), 0),
                srd.Data.Skip(4).Take(srd.Data.Count - 2),
                srd.TransactionNumber.Value);

            return true;
        }
    }
}
