using System;
using System.Collections.Generic;
using System.Linq;

namespace RubiconServer.Structs
{
    /// <summary>
    /// One entry of a panel's file list (FILE_LIST reply). Chosen, not known: SIZE bytes, id,
    /// version, size and CRC16 (u16 LE each); Size is the payload without the 10-byte .rcf header
    /// and CRC16 is RunModule.Utils.CalcCrc over that payload, as AbstractFile gives them.
    /// </summary>
    public class RubiconFileInfo
    {
        public const int SIZE = 8;

        public ushort ID { get; }
        public ushort Version { get; }
        public ushort Size { get; }
        public ushort CRC16 { get; }

        public RubiconFileInfo(ushort id, ushort version, ushort size, ushort crc)
        {
            ID = id;
            Version = version;
            Size = size;
            CRC16 = crc;
        }

        internal byte[] GetBytes()
        {
            return new[] { ID, Version, Size, CRC16 }.SelectMany(BitConverter.GetBytes).ToArray();
        }

        internal static List<RubiconFileInfo> Parse(byte[] data)
        {
            var result = new List<RubiconFileInfo>();
            for (var i = 0; i + SIZE <= data.Length; i += SIZE)
                result.Add(new RubiconFileInfo(BitConverter.ToUInt16(data, i), BitConverter.ToUInt16(data, i + 2),
                    BitConverter.ToUInt16(data, i + 4), BitConverter.ToUInt16(data, i + 6)));
            return result;
        }
    }
}
