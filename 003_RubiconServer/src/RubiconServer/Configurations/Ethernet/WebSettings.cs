/*
 * Thin view over four bytes of a caller-owned buffer: a 16-bit web port at the given offset
 * followed by two reserved bytes. Writes go straight into that buffer.
 */
using System;

namespace RubiconServer.Configurations.Ethernet
{
    public sealed class WebSettings
    {
        internal const int DATALENGTH = 4;
        public const ushort WEB_DEFAULT_PORT = 80;

        private readonly byte[] _data;
        private readonly int _startIndex;
        public WebSettings(byte[] data, int startIndex)
        {
            // The array is kept by reference, not copied.
            _data = data;
            _startIndex = startIndex;
        }
        public ushort Port { get => BitConverter.ToUInt16(_data, _startIndex); set => BitConverter.GetBytes(value).CopyTo(_data, _startIndex); }
        private ushort Rezerv { get => BitConverter.ToUInt16(_data, _startIndex + 2); set => BitConverter.GetBytes(value).CopyTo(_data, _startIndex + 2); }
    }
}
