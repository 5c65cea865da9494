/*
 * Decodes a fixed 16-byte status record into area and source identifiers plus status and code
 * values.
 */
using System;
using System.Collections.Generic;

namespace RunModule
{
    internal class RubiconStatus
    {
        internal static readonly int STRUCT_SIZE = 16;

        internal SNID Area { get; private set; }
        internal SNID Source { get; private set; }

        internal ushort Status { get; private set; }
        internal ushort Code { get; private set; }

        internal RubiconStatus(List<byte> source)
        {
            // Any length other than 16 throws instead of failing softly. Area is at 0 and Source
            // at 6, each a 4-byte value plus a 2-byte NetID; Status is at 12 and Code at 14. Area
            // or Source is null when SNID.Create does not recognise the NetID.
            if (source == null || source.Count != STRUCT_SIZE)
                throw new ArgumentException("Status data has invalid raw length");

            var buf = source.ToArray();
            Area = SNID.Create(BitConverter.ToUInt32(buf, 0), BitConverter.ToUInt16(buf, 4));
            Source = SNID.Create(BitConverter.ToUInt32(buf, 6), BitConverter.ToUInt16(buf, 10));
            Status = BitConverter.ToUInt16(buf, 12);
            Code = BitConverter.ToUInt16(buf, 14);
        }

        public override string ToString()
        {
            return $"Status: Area: {Area}, Source: {Source}. {Status:X4}, code: {Code:X4}";
        }
    }
}
