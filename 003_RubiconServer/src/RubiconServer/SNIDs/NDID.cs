using System;

namespace RubiconServer.SNIDs
{
    /// <summary>
    /// 4-byte view over a config buffer: u16 network device (ND, the device's file ID) at the offset,
    /// u16 object ID at offset + 2. The order (device first, then object) is chosen to match SNID and
    /// RunModule.NDID; no code states it.
    /// </summary>
    public class NDID
    {
        private readonly byte[] _data;
        private readonly int _offset;

        public ushort ND
        {
            get => BitConverter.ToUInt16(_data, _offset);
            set => BitConverter.GetBytes(value).CopyTo(_data, _offset);
        }

        public ushort ID
        {
            get => BitConverter.ToUInt16(_data, _offset + 2);
            set => BitConverter.GetBytes(value).CopyTo(_data, _offset + 2);
        }

        public NDID(byte[] data, int offset)
        {
            _data = data;
            _offset = offset;
        }
    }
}
