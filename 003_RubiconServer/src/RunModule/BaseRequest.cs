/*
 * Builds outgoing frames from a device type, serial, command and data bytes. Both GetBytes
 * overloads write two start bytes and the device type, and appendCommonData adds serial, length,
 * command, data and a CRC over everything so far. staffData then puts a 0 after start bytes in the
 * body, the escape the response parser undoes. The bool overload picks master or slave start bytes
 * and wraps the frame in 0xFF. The transaction overload always uses master start bytes and appends
 * the transaction number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RunModule
{
    internal abstract class BaseRequest
    {
        internal readonly Protocol.NetDevTypes NetDevType;
        internal readonly ushort Serial;
        internal readonly Protocol.Commands Command;
        internal readonly List<byte> Data;


        protected BaseRequest(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands command)
        {
            NetDevType = netDevType;
            Serial = serial;
            Command = command;
            Data = new List<byte>();
        }
        protected BaseRequest(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands command, params byte[] data)
        {
            NetDevType = netDevType;
            Serial = serial;
            Command = command;
            Data = new List<byte>(data);
        }
        protected BaseRequest(Protocol.NetDevTypes netDevType, ushort serial, Protocol.Commands command, IEnumerable<byte> data)
        {
            NetDevType = netDevType;
            Serial = serial;
            Command = command;
            Data = new List<byte>(data);
        }

        static readonly byte SLAVE_FIRST_START_BYTE = 0xB9;
        static readonly byte SLAVE_SECOND_START_BYTE = 0x46;
        static readonly byte MASTER_FIRST_START_BYTE = 0xB6;
        static readonly byte MASTER_SECOND_START_BYTE = 0x49;
        static readonly byte PACKET_START_STOP_EX = 0xFF;


        /// <summary>
        /// Serial and CRC go out in BitConverter byte order. The length byte counts the command
        /// plus the data, e.g. 3 data bytes give 4, and the (byte) cast wraps once Data holds 255
        /// or more bytes. The CRC covers start bytes, device type, serial, length, command and
        /// data.
        /// </summary>
        private void appendCommonData(List<byte> destination)
        {
            destination.AddRange(BitConverter.GetBytes(Serial));
            destination.Add((byte)(Data.Count + 1));
            destination.Add((byte)Command);
            destination.AddRange(Data);
            destination.AddRange(BitConverter.GetBytes(Utils.CalcCrc(destination)));
        }
        /// <summary>
        /// Copies the list and adds a 0 after every byte equal to either given value. Indices 0 to
        /// 2, the start bytes and device type, are never escaped. For example, a body byte 0xB6
        /// becomes B6 00.
        /// </summary>
        private static List<byte> staffData(List<byte> nonStaffedData, byte byteToBeStaffed, byte? secondByteToBeStaffed)
        {
            var result = new List<byte>();

            for (var i = 0; i < nonStaffedData.Count; i++)
            {
                result.Add(nonStaffedData[i]);

                if (i > 2)
                {
                    if (nonStaffedData[i] == byteToBeStaffed || (secondByteToBeStaffed != null && nonStaffedData[i] == secondByteToBeStaffed.Value))
                        result.Add(0);
                }
            }

            return result;
        }

        internal List<byte> GetBytes(bool isMasterRequest)
        {
            var result = new List<byte>
            {
                isMasterRequest ? MASTER_FIRST_START_BYTE : SLAVE_FIRST_START_BYTE,
                isMasterRequest ? MASTER_SECOND_START_BYTE : SLAVE_SECOND_START_BYTE,
                (byte)NetDevType,
            };
            appendCommonData(result);

            var stuffedData = staffData(result, isMasterRequest ? MASTER_FIRST_START_BYTE : SLAVE_FIRST_START_BYTE, isMasterRequest ? null : (byte?)MASTER_FIRST_START_BYTE);
            stuffedData.Insert(0, PACKET_START_STOP_EX);
            stuffedData.Add(PACKET_START_STOP_EX);

            return stuffedData;
        }
        internal List<byte> GetBytes(ushort transactionNumber)
        {
            var result = new List<byte>
            {
                MASTER_FIRST_START_BYTE,
                MASTER_SECOND_START_BYTE,
                (byte)NetDevType,
            };
            appendCommonData(result);
            // Placed after the CRC, so the CRC does not cover it, but staffData still escapes it.
            result.AddRange(BitConverter.GetBytes(transactionNumber));
            return staffData(result, MASTER_FIRST_START_BYTE, null);
        }

        public override string ToString()
        {
            return $"{Command}:{Serial}. {string.Join(" ", Data.Select(b => b.ToString("X2")))}";
        }
    }
}
