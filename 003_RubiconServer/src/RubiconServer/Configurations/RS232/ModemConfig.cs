/*
 * Exposes one 174-byte modem settings record inside a byte array as properties that raise change
 * notifications and read and write the array in place. Numeric fields go through BitConverter, and
 * two flags share the first byte. The five text fields are fixed-width, zero-padded code page 1251
 * slots, and the two DNS entries are raw four-byte IPv4 addresses. Each setter writes its bytes
 * and then raises OnPropertyChanged with the property name, so nothing is cached and views over
 * the same array see each other's changes at once.
 */
using System;
using System.Net;
using System.Text;
using RubiconServer.Utils;

namespace RubiconServer.Configurations.RS232
{
    public sealed class ModemConfig : ObservableObject
    {
        /// <summary>
        /// Layout from the start index: 0 flags, 1 EnabledGPRS, 2 Authentication, 3 Encryption, 4-7
        /// Timeout, 8-11 Interval, 12-13 Port, 14-53 Fqdn, 54-93 Apn, 94-133 Domain, 134-149
        /// UserName, 150-165 Password, 166-169 DNS1, 170-173 DNS2, ending at 173 for 174 bytes.
        /// </summary>
        public const int DATALENGTH = 174;

        /// <summary>
        /// Caller's array; it must reach at least startIndex + 174 bytes for every accessor to stay
        /// in range.
        /// </summary>
        private readonly byte[] _data;

        private readonly int _startIndex;

        public ModemConfig(byte[] data, int startIndex)
        {
            _data = data;
            _startIndex = startIndex;
        }

        public Boolean EnableSendSMS
        {
            // Shares byte 0 with EnableReceiveSMS at bit 1, so both setters read the current byte
            // and write it back.
            get { return Utils.Utils.GetBit(_data[_startIndex], 0); }
            set
            {
                _data[_startIndex] = Utils.Utils.SetBit(_data[_startIndex], 0, value);
                OnPropertyChanged("EnableSendSMS");
            }
        }

        public Boolean EnableReceiveSMS
        {
            get { return Utils.Utils.GetBit(_data[_startIndex], 1); }
            set
            {
                _data[_startIndex] = Utils.Utils.SetBit(_data[_startIndex], 1, value);
                OnPropertyChanged("EnableReceiveSMS");
            }
        }

        public Byte EnabledGPRS
        {
            // Stored as a raw byte with no range check, so any value from 0 to 255 is accepted.
            get { return _data[_startIndex + 1]; }
            set
            {
                _data[_startIndex + 1] = value;
                OnPropertyChanged("EnabledGPRS");
            }
        }

        public Byte Authentication
        {
            get { return _data[_startIndex + 2]; }
            set
            {
                _data[_startIndex + 2] = value;
                OnPropertyChanged("Authentication");
            }
        }

        public Byte Encryption
        {
            get { return _data[_startIndex + 3]; }
            set
            {
                _data[_startIndex + 3] = value;
                OnPropertyChanged("Encryption");
            }
        }

        public UInt32 Timeout
        {
            // Host byte order via BitConverter, as with Interval and Port.
            get { return BitConverter.ToUInt32(_data, _startIndex + 4); }
            set
            {
                BitConverter.GetBytes(value).CopyTo(_data, _startIndex + 4);
                OnPropertyChanged("Timeout");
            }
        }

        public UInt32 Interval
        {
            get { return BitConverter.ToUInt32(_data, _startIndex + 8); }
            set
            {
                BitConverter.GetBytes(value).CopyTo(_data, _startIndex + 8);
                OnPropertyChanged("Interval");
            }
        }

        public UInt16 Port
        {
            get { return BitConverter.ToUInt16(_data, _startIndex + 12); }
            set
            {
                BitConverter.GetBytes(value).CopyTo(_data, _startIndex + 12);
                OnPropertyChanged("Port");
            }
        }

        public String Fqdn
        {
            get
            {
                // Scans at most 40 bytes for a zero terminator and decodes only the bytes before
                // it. A slot filled to all 40 bytes is read whole, and an empty slot gives an
                // empty string. Example: bytes 'a', 'b', 0 stop the scan at offset 2 and give
                // "ab".
                var text = String.Empty;
                // Any failure, such as a buffer too short for the slot, is swallowed and the empty
                // string is returned.
                try
                {
                    int offset = 0;
                    for (; offset < 40; offset++)
                    {
                        if (_data[offset + _startIndex + 14] == 0) break;
                    }
                    text = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(_data, _startIndex + 14, offset);
                }
                catch
                {

                }
                return text;
            }
            set
            {
                // Cuts the text to 40 characters; code page 1251 encodes one byte per character,
                // so the bytes then fit the slot. value must not be null, since its Length is read
                // first.
                if (value.Length > 40)
                    value = value.Substring(0, 40);

                // A zeroed 40-byte block overwrites the whole slot, so a shorter new value clears
                // the tail of an older, longer one and ends with a zero.
                var intData = new byte[40];

                var buf = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);
                Array.Copy(buf, 0, intData, 0, buf.Length);
                intData.CopyTo(_data, _startIndex + 14);
                OnPropertyChanged("Fqdn");
            }
        }

        public String Apn
        {
            // Same fixed-width scheme as Fqdn, applied to the 40-byte slot at offset 54.
            get
            {
                var text = String.Empty;
                try
                {
                    int offset = 0;
                    for (; offset < 40; offset++)
                    {
                        if (_data[offset + _startIndex + 54] == 0) break;
                    }
                    text = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(_data, _startIndex + 54, offset);
                }
                catch
                {

                }
                return text;
            }
            set
            {
                if (value.Length > 40)
                    value = value.Substring(0, 40);

                var intData = new byte[40];

                var buf = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);
                Array.Copy(buf, 0, intData, 0, buf.Length);
                intData.CopyTo(_data, _startIndex + 54);
                OnPropertyChanged("Apn");
            }
        }

        public String Domain
        {
            // Same scheme over the 40-byte slot at offset 94, which ends at 133 just before
            // UserName.
            get
            {
                var text = String.Empty;
                try
                {
                    int offset = 0;
                    for (; offset < 40; offset++)
                    {
                        if (_data[offset + _startIndex + 94] == 0) break;
                    }
                    text = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(_data, _startIndex + 94, offset);
                }
                catch
                {

                }
                return text;
            }
            set
            {
                if (value.Length > 40)
                    value = value.Substring(0, 40);
                var intData = new byte[40];
                var buf = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);
                Array.Copy(buf, 0, intData, 0, buf.Length);
                intData.CopyTo(_data, _startIndex + 94);
                OnPropertyChanged("Domain");
            }
        }

        public String UserName
        {
            // Same scheme with a 16-byte slot at offset 134: text is cut to 16 characters, and at
            // most 16 bytes are scanned for the terminator.
            get
            {
                var text = String.Empty;
                try
                {
                    int offset = 0;
                    for (; offset < 16; offset++)
                    {
                        if (_data[offset + _startIndex + 134] == 0) break;
                    }
                    text = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(_data, _startIndex + 134, offset);
                }
                catch
                {

                }
                return text;
            }
            set
            {
                if (value.Length > 16)
                    value = value.Substring(0, 16);
                var intData = new byte[16];
                var buf = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);
                Array.Copy(buf, 0, intData, 0, buf.Length);
                intData.CopyTo(_data, _startIndex + 134);
                OnPropertyChanged("UserName");
            }
        }

        public String Password
        {
            // Same 16-byte scheme at offset 150, ending at 165 before DNS1.
            get
            {
                var text = String.Empty;
                try
                {
                    int offset = 0;
                    for (; offset < 16; offset++)
                    {
                        if (_data[offset + _startIndex + 150] == 0) break;
                    }
                    text = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(_data, _startIndex + 150, offset);
                }
                catch
                {

                }
                return text;
            }
            set
            {
                if (value.Length > 16)
                    value = value.Substring(0, 16);
                var intData = new byte[16];
                var buf = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);
                Array.Copy(buf, 0, intData, 0, buf.Length);
                intData.CopyTo(_data, _startIndex + 150);
                OnPropertyChanged("Password");
            }
        }

        public IPAddress DNS1
        {
            get
            {
                // Copies the four bytes at offset 166 into a new array, so the returned address is
                // detached from the buffer; all zeros read back as 0.0.0.0.
                var buf = new byte[4];
                Array.Copy(_data, _startIndex + 166, buf, 0, buf.Length);
                return new IPAddress(buf);
            }
            set
            {
                // A null value clears the four bytes to zero. Otherwise the first four address
                // bytes are copied, which for an IPv4 address is the whole address.
                if (value != null)
                    Array.Copy(value.GetAddressBytes(), 0, _data, _startIndex + 166, 4);
                else
                    Array.Copy(new byte[4], 0, _data, _startIndex + 166, 4);
                OnPropertyChanged("DNS1");
            }
        }

        public IPAddress DNS2
        {
            get
            {
                // Same as DNS1, at offset 170, the last four bytes of the record.
                var buf = new byte[4];
                Array.Copy(_data, _startIndex + 170, buf, 0, buf.Length);
                return new IPAddress(buf);
            }
            set
            {
                if (value != null)
                    Array.Copy(value.GetAddressBytes(), 0, _data, _startIndex + 170, 4);
                else
                    Array.Copy(new byte[4], 0, _data, _startIndex + 170, 4);
                OnPropertyChanged("DNS2");
            }
        }
    }
}
