/*
 * Describes a daily time window in five bytes: start and end as minutes from midnight in two
 * 16-bit fields, and a day type in the last byte. The hour and minute properties each change one
 * part of From or To and raise a change notification. The From side clamps itself so that it does
 * not pass To.
 */
using RubiconServer.Enums;
using System;

namespace RubiconServer.Configurations.CalendarAndTimeZones
{
    public sealed class TimeInterval : ConfigObjectBase
    {
        public const int DATALENGTH = 5;

        public TimeSpan From
        {
            get => TimeSpan.FromMinutes(BitConverter.ToUInt16(Data, 0));
            set
            {
                // Only the From side checks the order; the To setters store whatever they are
                // given.
                if (value.TotalMinutes > To.TotalMinutes)
                    throw new Exception("Значение 'от' должно быть меньше значения 'до'");
                // Only whole minutes are stored, so seconds are dropped. A full day is 1440
                // minutes, which fits easily in 16 bits.
                BitConverter.GetBytes((ushort)value.TotalMinutes).CopyTo(Data, 0);
            }
        }

        public byte FromHour
        {
            get => (byte)From.Hours;
            set
            {
                // Example: with To at 12:30, setting FromHour to 14 clamps it to 12, and From's
                // minutes are kept only up to 30.
                if (value > ToHour)
                    value = ToHour;
                From = new TimeSpan(value, value == ToHour ? Math.Min(From.Minutes, ToMin) : From.Minutes, 0);
                OnPropertyChanged(nameof(FromHour));
            }
        }

        public byte FromMin
        {
            get => (byte)From.Minutes;
            set
            {
                // Minutes are clamped only when both ends share the same hour.
                if (FromHour == ToHour && value > ToMin)
                    value = ToMin;

                From = new TimeSpan(From.Hours, value, 0);
                OnPropertyChanged(nameof(FromMin));
            }
        }

        public TimeSpan To
        {
            get => TimeSpan.FromMinutes(BitConverter.ToUInt16(Data, 2));
            set => BitConverter.GetBytes((ushort)value.TotalMinutes).CopyTo(Data, 2);
        }

        public byte ToHour
        {
            get => (byte)To.Hours;
            set
            {
                To = new TimeSpan(value, To.Minutes, 0);
                OnPropertyChanged(nameof(ToHour));
            }
        }

        public byte ToMin
        {
            get => (byte)To.Minutes;
            set
            {
                To = new TimeSpan(To.Hours, value, 0);
                OnPropertyChanged(nameof(ToMin));
            }
        }

        public DAYTYPE DayType
        {
            get => (DAYTYPE)Data[4];
            set
            {
                Data[4] = (byte)value;
                OnPropertyChanged(nameof(DayType));
            }
        }
        public TimeInterval() : base(new byte[DATALENGTH])
        {
            setDefaultProperties();
        }
        public TimeInterval(byte[] data) : base(data) { }

        private void setDefaultProperties()
        {
            // From is assigned while To is still zero. That passes the From <= To check only
            // because From is also zero.
            From = TimeSpan.FromHours(0);
            To = TimeSpan.FromHours(12);
            DayType = DAYTYPE.AC_TZ_WORKDAY;
        }
    }
}
