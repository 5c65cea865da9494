/*
 * Parses incoming frames for the response subclasses. Each subclass's TryParse calls tryParse with
 * its start bytes and flags and gets back a BasicResponceData holding serial, body and an optional
 * transaction number. The subclass then splits the body into its own fields. tryParse walks a copy
 * of the input with a ParseState machine, undoes the 0-after-start-byte escaping and checks the
 * CRC. It returns the first frame in the buffer that passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    internal abstract class BaseResponse
    {
        internal readonly Protocol.NetDevTypes NetDevType;
        internal readonly ushort Serial;
        internal readonly Protocol.Commands BaseCommand;
        internal List<byte> Data { get; private set; }


        protected static readonly byte SLAVE_FIRST_START_BYTE = 0xB9;
        protected static readonly byte SLAVE_SECOND_START_BYTE = 0x46;
        protected static readonly byte MASTER_FIRST_START_BYTE = 0xB6;
        protected static readonly byte MASTER_SECOND_START_BYTE = 0x49;
        protected static readonly byte PACKET_START_STOP_EX = 0xFF;
        /// <summary>
        /// Accepted, like 0xFF, both as leading filler and as the closing byte of a frame.
        /// </summary>
        protected static readonly byte PACKET_START_STOP_EX_2 = 0x55;

        protected BaseResponse(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands baseCommand, IEnumerable<byte> data)
        {
            NetDevType = netDevType;
            Serial = serial;
            Data = new List<byte>(data);
            BaseCommand = baseCommand;
        }

        /// <summary>
        /// Each state names the last item consumed, so Length means the length byte has been read
        /// and body bytes are being collected. Member order matters because tryParse compares
        /// states with &lt; and &gt;=.
        /// </summary>
        protected enum ParseState
        {
            Initial = 0,
            FirstStart,
            SecondStart,
            DevType,
            SerialFirst,
            SerialSecond,
            Length,
            Data,
            CrcFirst,
            CrcSecond,
            TrNumberFirst,
            TrNumberSecond,
            EndFF,
        }
        /// <summary>
        /// Result of tryParse before a subclass reads it; Data holds exactly the body bytes counted
        /// by the length byte.
        /// </summary>
        protected sealed class BasicResponceData
        {
            internal readonly Protocol.NetDevTypes NetDevType;
            internal readonly ushort Serial;
            internal readonly List<byte> Data;
            internal readonly ushort? TransactionNumber;

            internal BasicResponceData(Protocol.NetDevTypes netDevType, ushort serial, IEnumerable<byte> data, ushort? transactionNumber)
            {
                NetDevType = netDevType;
                Serial = serial;
                Data = new List<byte>(data);
                TransactionNumber = transactionNumber;
            }
        }
        /// <summary>
        /// extraSSBytesExpected strips leading 0, 0xFF and 0x55 bytes and requires 0xFF or 0x55
        /// after the CRC, or after the transaction number. transactionNumberExpected reads two
        /// bytes after the CRC as that number, but only when extraSSBytesExpected is also set.
        /// isResponseOfSlave lets the slave first start byte, not only the master one, act as an
        /// escape marker. source is copied, so the caller's list is not changed.
        /// </summary>
        protected static bool tryParse(List<byte> source, Protocol.NetDevTypes expectedNetDevType, byte fsb, byte ssb, bool extraSSBytesExpected, bool transactionNumberExpected,
            bool isResponseOfSlave, out BasicResponceData result)
        {
            result = null;
            var data = new List<byte>(source);

            if (extraSSBytesExpected)
            {
                while (data.Count > 0 && (data[0] == 0 || data[0] == PACKET_START_STOP_EX || data[0] == PACKET_START_STOP_EX_2))
                {
                    data.RemoveAt(0);
                }
            }

            var state = ParseState.Initial;
            byte? nextStartByte = null;

            byte len = 0;
            ushort devTypeSerial = 0;
            ushort crcReceived = 0;
            ushort? transactionNumber = null;

            var dataBytes = new List<byte>();
            var byCrc = new List<byte>();

            while (data.Count > 0)
            {
                if (state == ParseState.Initial)
                {
                    nextStartByte = null;
                    len = 0;
                    crcReceived = 0;
                    devTypeSerial = 0;
                    dataBytes.Clear();
                    byCrc.Clear();
                }
                byte curByte = data.First();

                // A start byte was just seen inside the body. Only a following 0 makes it an
                // escaped data byte. Anything else means a new frame has begun, so the state
                // resets, the start byte is put back in front of this byte, and both are checked
                // again as a possible frame start.
                if (nextStartByte != null)
                {
                    if (curByte != 0)
                    {
                        state = ParseState.Initial;
                        data.Insert(0, nextStartByte.Value);
                        nextStartByte = null;
                        continue;
                    }
                    curByte = nextStartByte.Value;
                    nextStartByte = null;
                }
                else if (state >= ParseState.SecondStart)
                {
                    // From the device-type position on, a first start byte is held back until the
                    // next byte shows whether it is escaped. The high CRC byte is exempt unless a
                    // transaction number is expected, and the slave first start byte is handled
                    // this way only for slave responses.
                    if ((transactionNumberExpected || state != ParseState.CrcFirst) &&
                        (curByte == SLAVE_FIRST_START_BYTE || curByte == MASTER_FIRST_START_BYTE) &&
                        (isResponseOfSlave || curByte != SLAVE_FIRST_START_BYTE))
                    {
                        nextStartByte = curByte;
                        data.RemoveAt(0);
                        continue;
                    }
                }

                // For example, without extras, B9 46 type serialLo serialHi 02 cmd d crcLo crcHi
                // walks Initial, FirstStart, SecondStart, DevType, SerialFirst, SerialSecond and
                // Length. It collects 2 body bytes, then moves to CrcFirst and EndFF. Serial and
                // CRC are read low byte first.
                switch (state)
                {
                    case ParseState.Initial:
                        state = curByte == fsb ? ParseState.FirstStart : ParseState.Initial;
                        break;
                    case ParseState.FirstStart:
                        state = curByte == ssb ? ParseState.SecondStart : ParseState.Initial;
                        break;
                    case ParseState.SecondStart:
                        state = curByte == (byte)expectedNetDevType ? ParseState.DevType : ParseState.Initial;
                        break;
                    case ParseState.DevType:
                        devTypeSerial = curByte;
                        state = ParseState.SerialFirst;
                        break;
                    case ParseState.SerialFirst:
                        devTypeSerial |= (ushort)(curByte << 8);
                        state = ParseState.SerialSecond;
                        break;
                    case ParseState.SerialSecond:
                        len = curByte;
                        state = ParseState.Length;
                        break;
                    case ParseState.Length:
                        // With a length of 0, the first byte after the length byte is already the
                        // low CRC byte.
                        if (dataBytes.Count < len)
                            dataBytes.Add(curByte);
                        else
                        {
                            crcReceived = curByte;
                            state = ParseState.CrcFirst;
                        }
                        break;
                    case ParseState.CrcFirst:
                        crcReceived |= (ushort)(curByte << 8);
                        state = extraSSBytesExpected ? ParseState.CrcSecond : ParseState.EndFF;
                        break;
                    case ParseState.CrcSecond:
                        if (transactionNumberExpected)
                        {
                            transactionNumber = curByte;
                            state = ParseState.TrNumberFirst;
                        }
                        else
                            state = (curByte == PACKET_START_STOP_EX || curByte == PACKET_START_STOP_EX_2) ? ParseState.EndFF : ParseState.Initial;
                        break;
                    case ParseState.TrNumberFirst:
                        transactionNumber = (ushort?)(transactionNumber | (ushort)(curByte << 8));
                        state = extraSSBytesExpected ? ParseState.TrNumberSecond : ParseState.EndFF;
                        break;
                    case ParseState.TrNumberSecond:
                        state = (curByte == PACKET_START_STOP_EX || curByte == PACKET_START_STOP_EX_2) ? ParseState.EndFF : ParseState.Initial;
                        break;
                    default:
                        // Reachable only if the state at the top of the loop were EndFF, which the
                        // check after the switch never leaves in place.
                        throw new InvalidOperationException("axrbc: poll. Unexpected ParseState " + state.ToString());
                }

                // Gathers start bytes, device type, serial, length and body, the same span the
                // request CRC covers. CRC bytes and later bytes are left out because by then the
                // state is CrcFirst or beyond.
                if (state > ParseState.Initial && state < ParseState.CrcFirst)
                    byCrc.Add(curByte);

                data.RemoveAt(0);

                if (state == ParseState.EndFF)
                {
                    if (Utils.CalcCrc(byCrc) == crcReceived)
                    {
                        result = new BasicResponceData(expectedNetDevType, devTypeSerial, dataBytes, transactionNumber);
                        return true;
                    }
                    // A CRC mismatch does not end the scan. Parsing restarts on the remaining
                    // bytes, so a later valid frame in the same buffer can still be returned.
                    state = ParseState.Initial;
                }
            }

            return false;
        }
    }
}
