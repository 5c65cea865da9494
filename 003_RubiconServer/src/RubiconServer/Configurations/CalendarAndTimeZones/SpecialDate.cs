/*
 * Encodes one calendar exception in three bytes: day, month and year packed into bytes 0..1, and a
 * day type in byte 2. The setters range-check the date fields and throw on values outside their
 * ranges.
 */
using RubiconServer.Enums;
using System;

namespace RubiconServer.Configurations.CalendarAndTimeZones
{
    public sealed class SpecialDate : ConfigObjectBase
    {
        public const int DATALENGTH = 3;

        private bool _isEveryYear;

        public DAYTYPE DayType
        {
            get => (DAYTYPE)Data[2];
            set => Data[2] = (byte)value;
        }

        public byte Day
        {
            // Day uses the low five bits of byte 0.
            get => Utils.Utils.GetBits(Data[0], 0, 5);
            set
            {
                if (value < 1 || value > 31)
                    throw new Exception("День должен принимать значения от 1 до 31");
                Data[0] = Utils.Utils.SetBits(Data[0], 0, value, 5);
            }
        }

        public byte Month
        {
            // Month crosses the byte boundary as bits 5..8 of the 16-bit value in bytes 0..1. For
            // example, 12 (binary 1100) sets bit 7 of byte 0 and bit 0 of byte 1.
            get => (byte)((BitConverter.ToUInt16(Data, 0) >> 5) & 0x0F);
            set
            {
                if (value < 1 || value > 12)
                    throw new Exception("Месяц должен принимать значения от 1 до 12");
                // The mask 0xFE1F clears only the four month bits, so the day bits below and the
                // year bits above are kept.
                BitConverter.GetBytes((ushort)((BitConverter.ToUInt16(Data, 0) & 0xFE1F) | (value << 5))).CopyTo(Data, 0);
            }
        }

        public byte Year
        {
            // Year takes the seven bits of byte 1 above bit 0, so 0..127 fit; IsEveryYear reports
            // 0 as repeating every year.
            get => Utils.Utils.GetBits(Data[1], 1, 7);
            set
            {
                if (value > 127)
                    throw new Exception("Год должен принимать значения от 2001 до 2127");
                Data[1] = Utils.Utils.SetBits(Data[1], 1, value, 7);
            }
        }
        public bool IsEveryYear
        {
            get
            {
                // A zero year makes this true regardless of the stored flag. The flag is kept
                // only in memory and is not part of the bytes.
                if (Year == 0)
                    return true;
                else
                    return _isEveryYear;
            }
            set => _isEveryYear = value;
        }

        /// <summary>
        /// A new date starts as 1 January, Year 0, holiday.
        /// </summary>
        public SpecialDate() : base(new byte[DATALENGTH])
        {
            setDefaultProperties();
        }
        public SpecialDate(byte[] data) : base(data)
        { }

        private void setDefaultProperties()
        {
            Day = 1;
            Month = 1;
            Year = 0;
            DayType = DAYTYPE.AC_TZ_HOLIDAY;
        }
    }
}
