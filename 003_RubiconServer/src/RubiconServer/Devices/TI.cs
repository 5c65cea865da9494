/*
 * Presents the device's 34 payload bytes as typed settings: an access level, filter and CID-mode
 * bit flags, counters and limits, two BCD phone numbers and an account code. Each property reads
 * or writes Data at a fixed offset after NetDevice's header, and the two nested flag classes are
 * lazily created views over single bytes of that array. The AdclimitMin, CntLimit and Acct setters
 * throw ArgumentException on bad input before touching the buffer. Only the parameterless
 * constructor fills in defaults.
 */
using System;
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Utils;

namespace RubiconServer.Devices
{
    public sealed class TI : NetDevice
    {
        private const int DATALENGTH = 34;
        public ushort AccessLevel
        {
            // Bytes +0 and +1, in BitConverter's byte order.
            get => BitConverter.ToUInt16(Data, HeaderSize);
            set => Utils.Utils.CopyArray(BitConverter.GetBytes(value), Data, 0, HeaderSize, 2);
        }

        private FilterFlagsClass _filterFlags;

        /// <summary>
        /// Created on first access and bound to the array Data holds at that moment; Fire2 through
        /// Bypass are bits 0–7 of offset +2.
        /// </summary>
        public FilterFlagsClass FilterFlags => 
            _filterFlags ?? (_filterFlags = new FilterFlagsClass(Data, HeaderSize + 2));

        public byte Cnt2Val
        {
            get => Data[HeaderSize + 4];
            set => Data[HeaderSize + 4] = value;
        }

        public ushort AdclimitMin
        {
            get => BitConverter.ToUInt16(Data, HeaderSize + 5);
            set
            {
                // Accepts 1 to 32767 and occupies bytes +5 and +6.
                if (value > 0x7FFF || value < 1)
                    throw new ArgumentException("Диапазон допустимых значений от 1 до 32767");

                Utils.Utils.CopyArray(BitConverter.GetBytes(value), Data, 0, HeaderSize + 5, 2);
            }

        }

        private CidModeClass _cidMode;
        /// <summary>
        /// Byte +7, where IsPulse is bit 0 and NoHandShake is bit 1.
        /// </summary>
        public CidModeClass CidMode => _cidMode ?? (_cidMode = new CidModeClass(Data, HeaderSize + 7));

        public byte CntLimit
        {
            get => Data[HeaderSize + 8];
            set
            {
                // Accepts 3 to 15; the default of 10 lies inside this range.
                if (value > 15 || value < 3)
                    throw new ArgumentException("Диапазон допустимых значений от 3 до 15");
                Data[HeaderSize + 8] = value;
            }
        }

        public byte Delay2Dial
        {
            get => Data[HeaderSize + 9];
            set => Data[HeaderSize + 9] = value;
        }

        public ulong PhoneNumber1
        {
            get
            {
                // Copies BCD bytes from offset +12 into an eight-byte buffer and decodes them with
                // FromBcd; PhoneNumber2 does the same from +22.
                var bcd = new byte[8];
                Utils.Utils.CopyArray(Data, bcd, HeaderSize + 12, 0);
                return bcd.FromBcd();
            }
            set => value.ToBcd().CopyTo(Data, HeaderSize + 12);
        }

        public ulong PhoneNumber2
        {
            get
            {
                var bcd = new byte[8];
                Utils.Utils.CopyArray(Data, bcd, HeaderSize + 22, 0);
                return bcd.FromBcd();
            }
            set => value.ToBcd().CopyTo(Data, HeaderSize + 22);
        }

        public string Acct
        {
            // Stored high byte first at +32 and +33, unlike AccessLevel, so bytes 0x01, 0xF3 read
            // back as "1F3" in upper-case hex without leading zeros.
            get => ((ushort) ((Data[HeaderSize + 32] << 8) | Data[HeaderSize + 33])).ToString("x").ToUpper();
            set
            {
                // Only hex input parses. Any value containing A or a is refused even when it
                // parses, and a null value fails at ToLower.
                if (!ushort.TryParse(value.ToLower(), System.Globalization.NumberStyles.AllowHexSpecifier, null, out var newVal))
                    throw new ArgumentException("Значение имеет неверный формат. Введите число в шестнадцатеричном формате.");
                if(value.ToLower().Contains('a')) throw new ArgumentException("Формат числа не поддерживает символ 'A'");
                // "1F3" parses to 0x01F3, so +32 gets 0x01 and +33 gets 0xF3.
                Data[HeaderSize + 32] = (byte) (newVal >> 8);
                Data[HeaderSize + 33] = (byte)(newVal);
            }
        }

        public override NetDevType Type => NetDevType.TI;

        public class FilterFlagsClass
        {
            /// <summary>
            /// Holds the device's own array rather than a copy, so flag writes land directly in
            /// Data.
            /// </summary>
            private readonly byte[] _data;
            private readonly int _start;

            public FilterFlagsClass(byte[] data,int start)
            {
                _data = data;
                _start = start;
            }

            public bool Fire2
            {
                get => _data[_start].GetBit(0);
                // SetBit yields a new byte, which must be stored back for the change to take
                // effect.
                set => _data[_start] = _data[_start].SetBit(0, value);
            }

            public bool Fire1
            {
                get => _data[_start].GetBit(1);
                set => _data[_start] = _data[_start].SetBit(1,value);
            }

            public bool Alarm
            {
                get => _data[_start].GetBit(2);
                set => _data[_start] = _data[_start].SetBit(2, value);
            }

            public bool Burglary
            {
                get => _data[_start].GetBit(3);
                set => _data[_start] = _data[_start].SetBit(3, value);
            }

            public bool Silent
            {
                get => _data[_start].GetBit(4);
                set => _data[_start] = _data[_start].SetBit(4, value);
            }

            public bool Fault
            {
                get => _data[_start].GetBit(5);
                set => _data[_start] = _data[_start].SetBit(5, value);
            }

            public bool Armed
            {
                get => _data[_start].GetBit(6);
                set => _data[_start] = _data[_start].SetBit(6, value);
            }

            public bool Bypass
            {
                get => _data[_start].GetBit(7);
                set => _data[_start] = _data[_start].SetBit(7, value);
            }
        }

        public class CidModeClass
        {
            private readonly byte[] _data;
            private readonly int _start;

            public CidModeClass(byte[] data, int start)
            {
                _data = data;
                _start = start;
            }

            public bool IsPulse
            {
                get => _data[_start].GetBit(0);
                set => _data[_start] = _data[_start].SetBit(0, value);
            }

            public bool NoHandShake
            {
                get => _data[_start].GetBit(1);
                set => _data[_start] = _data[_start].SetBit(1, value);
            }
        }

        public TI() : base(DATALENGTH)
        {
            setDefaultProperties();
        }

        public TI(byte[] data) : base(data){}

        private void setDefaultProperties()
        {
            // Defaults switch on all eight filter bits and leave NoHandShake as the buffer holds
            // it.
            FilterFlags.Fire2 = true;
            FilterFlags.Fire1 = true;
            FilterFlags.Alarm = true;
            FilterFlags.Burglary = true;
            FilterFlags.Silent = true;
            FilterFlags.Fault = true;
            FilterFlags.Armed = true;
            FilterFlags.Bypass = true;
            CidMode.IsPulse = false;
            Cnt2Val = 8;
            // AdclimitMin and CntLimit pass through their range checks, and 512 and 10 are within
            // range.
            AdclimitMin = 512;
            CntLimit = 10;
            Delay2Dial = 1;
            // The phone defaults come from decoding a fixed eight-byte pattern with FromBcd, which
            // the setter then re-encodes with ToBcd.
            PhoneNumber1 = new byte[] { 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA }.FromBcd();
            PhoneNumber2 = new byte[] { 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA }.FromBcd();
        }
    }
}
