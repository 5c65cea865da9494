/*
 * Parses a frame with slave start bytes and no leading filler, terminator or transaction number,
 * treating both first start bytes as escape markers.
 */
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    internal sealed class SUSerialResponse : BaseResponse
    {
        private SUSerialResponse(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands baseCommand, IEnumerable<byte> data)
            : base(netDevType, serial, baseCommand, data)
        { }
        internal static bool TryParse(List<byte> source, Protocol.NetDevTypes expectedNetDevType, out SUSerialResponse result)
        {
            result = null;
            if (!tryParse(source, expectedNetDevType, SLAVE_FIRST_START_BYTE, SLAVE_SECOND_START_BYTE, false, false, true, out var srd))
                return false;

            // Body byte 0 becomes the command and the remaining bytes become Data.
            result = new SUSerialResponse(srd.NetDevType, srd.Serial, (Protocol.Commands)srd.Data[0], srd.Data.Skip(1));
            return true;
        }
    }
}
