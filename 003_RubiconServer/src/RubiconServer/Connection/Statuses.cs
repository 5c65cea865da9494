using System;
using System.Collections.Generic;
using System.Linq;
using RubiconServer.Data;
using RubiconServer.SNIDs;

namespace RubiconServer.Structs
{
    /// <summary>
    /// One object whose status GET_STATUS asks for: the area it is in (empty for an area or a
    /// device) and the object itself. Name is only for the program's log.
    /// </summary>
    public class RequestStruct
    {
        public const int SIZE = 2 * SNID.DATALENGTH;

        public SNID AreaSNID { get; set; }
        public SNID TcoSNID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// GET_STATUS request. Chosen, not known: the user (u16 LE), then the area SNID and the
        /// object SNID of each entry (SIZE bytes each); the reply is one RequestedStatus per entry,
        /// in the same order.
        /// </summary>
        internal static byte[] GetRequestData(IEnumerable<RequestStruct> requests, ushort userID)
        {
            var data = new List<byte>(BitConverter.GetBytes(userID));
            foreach (var request in requests)
            {
                data.AddRange(GetBytes(request.AreaSNID));
                data.AddRange(GetBytes(request.TcoSNID));
            }
            return data.ToArray();
        }

        /// <summary>
        /// The 6 bytes of an SNID as they go on the wire; an SNID without data gives zeros.
        /// </summary>
        internal static byte[] GetBytes(SNID snid)
        {
            var bytes = new byte[SNID.DATALENGTH];
            if (snid?.Data != null)
                Array.Copy(snid.Data, snid.Index, bytes, 0, SNID.DATALENGTH);
            return bytes;
        }
    }

    /// <summary>
    /// Status of one object as the panel reports it: area SNID, object SNID, extended status (2
    /// bytes), error code (u16 LE); SIZE bytes, the layout of RunModule.RubiconStatus.
    /// </summary>
    public class RequestedStatus
    {
        public const int SIZE = 16;

        public SNID AreaSNID { get; set; }
        public SNID ObjSNID { get; set; }
        public ExtendedStatus Status { get; set; }
        public ERRORCODE ErrorCode { get; set; }

        public RequestedStatus(byte[] data, int offset)
        {
            var record = new byte[SIZE];
            Array.Copy(data, offset, record, 0, SIZE);
            AreaSNID = new SNID(record, 0);
            ObjSNID = new SNID(record, SNID.DATALENGTH);
            Status = new ExtendedStatus(new[] { record[12], record[13] });
            ErrorCode = (ERRORCODE)BitConverter.ToUInt16(record, 14);
        }

        internal byte[] GetBytes()
        {
            return RequestStruct.GetBytes(AreaSNID).Concat(RequestStruct.GetBytes(ObjSNID)).Concat(Status.Data.Take(2))
                .Concat(BitConverter.GetBytes((ushort)ErrorCode)).ToArray();
        }

        /// <summary>
        /// The whole records from offset on.
        /// </summary>
        internal static List<RequestedStatus> Parse(byte[] data, int offset)
        {
            var result = new List<RequestedStatus>();
            for (var i = offset; i + SIZE <= data.Length; i += SIZE)
                result.Add(new RequestedStatus(data, i));
            return result;
        }
    }

    /// <summary>
    /// NEW_STATUS reply. Chosen, not known: the request is the sequence byte of the previous reply
    /// (0 first); the reply is the next sequence byte followed by RequestedStatus records, and
    /// NONEWPROTOCOLRECORDS once none are left.
    /// </summary>
    public class RequestedStatusReply
    {
        public byte Sequence { get; }
        public IEnumerable<RequestedStatus> Statuses { get; }

        public RequestedStatusReply(byte[] data)
        {
            Sequence = data[0];
            Statuses = RequestedStatus.Parse(data, 1);
        }

        internal static byte[] GetBytes(byte sequence, IEnumerable<RequestedStatus> statuses)
        {
            return new[] { sequence }.Concat(statuses.SelectMany(s => s.GetBytes())).ToArray();
        }
    }

    /// <summary>
    /// CONTROL payload: object SNID (6 bytes), command code (u16 LE), user (u16 LE), addition (u32
    /// LE); the layout of TransportWrapper.ChangeFindingMode with a 4-byte addition.
    /// </summary>
    internal class SendCommandRequest
    {
        public byte[] RequestData { get; }

        public SendCommandRequest(SNID snid, CMDCODE command, ushort user, uint addition)
        {
            RequestData = RequestStruct.GetBytes(snid).Concat(BitConverter.GetBytes((ushort)command))
                .Concat(BitConverter.GetBytes(user)).Concat(BitConverter.GetBytes(addition)).ToArray();
        }
    }
}
