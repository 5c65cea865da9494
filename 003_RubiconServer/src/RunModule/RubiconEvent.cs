/*
 * Decodes an event record from a byte list. The record is a fixed 24-byte header with index, time,
 * destination and source identifiers, event code and status, followed by free-form custom data.
 * TryParse builds the event, then rejects it when SNID.Create cannot resolve either identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    internal class RubiconEvent
    {
        internal uint EventIndex { get; private set; }
        internal DateTime EventDateTime { get; private set; }
        internal SNID Destination { get; private set; }
        internal SNID Source { get; private set; }

        internal ushort EventCode { get; private set; }
        internal ushort StatusOrUser { get; private set; }
        internal List<byte> CustomData { get; private set; }
        internal Protocol.EventCodes? CustomEventCode { get; private set; }

        private RubiconEvent()
        { }
        public override string ToString()
        {
            var es = string.Empty;
            if (CustomEventCode != null)
                es = $"{CustomEventCode.Value} ({(ushort)CustomEventCode.Value:X4})";
            return $"C {EventCode:X4}, {Source} -> {Destination}, {string.Join(" ", CustomData.Select(b => b.ToString("X2")))}. User: {StatusOrUser:X4}. {es}";
        }

        internal static bool TryParse(List<byte> source, out RubiconEvent result)
        {
            result = null;
            // In BitConverter order, the header holds the index at 0 and the seconds since
            // Utils.RUBICON_START_TIME at 4. The destination sits at 8 as a 4-byte value plus a
            // 2-byte NetID, and the source sits at 14. The event code is at 20, status or user at
            // 22, and custom data, possibly empty, from 24.
            if (source == null || source.Count < 24)
                return false;

            var buf = source.ToArray();
            result = new RubiconEvent
            {
                EventIndex = BitConverter.ToUInt32(buf, 0),
                EventDateTime = Utils.RUBICON_START_TIME.AddSeconds(BitConverter.ToUInt32(buf, 4)),
                Destination = SNID.Create(BitConverter.ToUInt32(buf, 8), BitConverter.ToUInt16(buf, 12)),
                Source = SNID.Create(BitConverter.ToUInt32(buf, 14), BitConverter.ToUInt16(buf, 18)),
                EventCode = BitConverter.ToUInt16(buf, 20),
                StatusOrUser = BitConverter.ToUInt16(buf, 22),
                CustomData = source.GetRange(24, source.Count - 24),
                CustomEventCode = null,
            };
            // A zero event code with exactly two custom bytes is read as a 16-bit code, e.g. bytes
            // 05 00 give 5 on a little-endian host. The code is kept only if Protocol.EventCodes
            // defines that value.
            if (result.EventCode == 0 && result.CustomData.Count == 2)
            {
                var intEventCode = BitConverter.ToUInt16(result.CustomData.ToArray(), 0);
                if (Enum.IsDefined(typeof(Protocol.EventCodes), intEventCode))
                    result.CustomEventCode = (Protocol.EventCodes)intEventCode;
            }
            // result is already assigned at this point, so on these false returns the out value
            // still holds the event. Source is checked before destination.
            if (result.Source == null)
            {
                System.Diagnostics.Trace.WriteLine($"Unable to parse event. Source unknown. {BitConverter.ToUInt32(buf, 14):X4} | {BitConverter.ToUInt16(buf, 18):X2}");
                return false;
            }
            if (result.Destination == null)
            {
                System.Diagnostics.Trace.WriteLine($"Unable to parse event. Destination unknown. {BitConverter.ToUInt32(buf, 8):X4} | {BitConverter.ToUInt16(buf, 12):X2}");
                return false;
            }
            return true;
        }
    }
}
