/*
 * Reads and writes a 64-byte remote server block inside a larger buffer, starting at the offset
 * given to the constructor, so several settings views can share one array. It holds a mode, a
 * port, authentication and encryption types, a timeout, a poll interval, a 40-byte host name and
 * two IPv4 name servers.
 */
using RubiconServer.Attributes;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;
using System.ComponentModel;
using System.Net;
using System.Text;

namespace RubiconServer.Configurations.Ethernet
{
    [Serializable, Category("Серверные настройки")]
    public sealed class RemoteServerSettings : ConfigObjectBase
    {
        /// <summary>
        /// Offsets from _startIndex: 0..1 mode, 2..3 port, 4 authentication, 5 encryption, 8..11
        /// timeout, 12..15 interval, 16..55 host name, 56..59 and 60..63 name servers. Bytes 6..7
        /// are not accessed here.
        /// </summary>
        internal const int DATALENGTH = 64;
        public const ushort CLIENT_DEFAULT_PORT = 14000;
        public const uint CLIENT_DEFAULT_TIMEOUT = 30000;

        public const uint CLIENT_DEFAULT_INTERVAL = 0;
        public const string CLIENT_DEFAULT_DNS = "0.0.0.0";


        private readonly int _startIndex;
        public WorkMode Enabled
        {
            get { return (WorkMode)BitConverter.ToUInt16(Data, _startIndex); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, _startIndex); }
        }

        public ushort Port { get { return BitConverter.ToUInt16(Data, _startIndex + 2); } set { BitConverter.GetBytes(value).CopyTo(Data, _startIndex + 2); } }
        
        public AuthenticationType Authentication { get { return (AuthenticationType)Data[_startIndex + 4]; } set { Data[_startIndex + 4] = (byte)value; } }
        public EncryptionType Encryption { get { return (EncryptionType)Data[_startIndex + 5]; } set { Data[_startIndex + 5] = (byte)value; } }
        private readonly ushort rezerv;

        [NDescription("Время ожидания")]

        public uint Timeout { get { return BitConverter.ToUInt32(Data, _startIndex + 8); } set { BitConverter.GetBytes(value).CopyTo(Data, _startIndex + 8); } }
        [NDescription("Интервал опроса")]

        public uint Interval { get { return BitConverter.ToUInt32(Data, _startIndex + 12); } set { BitConverter.GetBytes(value).CopyTo(Data, _startIndex + 12); } }

        public string Fqdn
        {
            get
            {
                string tmp = string.Empty;
                try
                {
                    int fqdn_len = 0;
                    // The name ends at the first zero byte or after 40 bytes, whichever comes
                    // first. It is decoded as Windows-1251, which maps one byte to one character.
                    for (; fqdn_len < 40; fqdn_len++)
                        if (Data[fqdn_len + _startIndex + 16] == 0)
                            break;
                    tmp = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(Data, _startIndex + 16, fqdn_len);

                }
                catch { }
                // If reading fails, the empty string is returned.
                return tmp;
            }
            set
            {
                // Truncating to 40 characters keeps the single-byte encoding inside the 40-byte
                // field.
                if (value.Length > 40)
                    value = value.Substring(0, 40);
                // The zeroed buffer pads shorter names, so the tail of an older, longer name is
                // overwritten and the getter finds a terminator.
                byte[] buffer = new byte[40];
                byte[] tmp = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);
                Array.Copy(tmp, 0, buffer, 0, tmp.Length);
                buffer.CopyTo(Data, _startIndex + 16);
            }
        }

        [NDescription("Первичный сервер имен")]

        public IPAddress DNS1
        {
            get { byte[] buffer = new byte[4]; Array.Copy(Data, _startIndex + 56, buffer, 0, buffer.Length); return new IPAddress(buffer); }
            // Copies the first four address bytes, the size of an IPv4 address.
            set { Array.Copy(value.GetAddressBytes(), 0, Data, _startIndex + 56, 4); }
        }
        [NDescription("Вторичный сервер имен")]

        public IPAddress DNS2
        {
            get { byte[] buffer = new byte[4]; Array.Copy(Data, _startIndex + 60, buffer, 0, buffer.Length); return new IPAddress(buffer); }
            set { Array.Copy(value.GetAddressBytes(), 0, Data, _startIndex + 60, 4); }
        }


        public RemoteServerSettings(byte[] data, int startIndex)
            : base(data)
        {
            // Only the offset is kept here; the buffer itself goes to the base.
            _startIndex = startIndex;
        }
    }
}
