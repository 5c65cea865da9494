/*
 * Holds a weekly calendar as a byte image. A 9-byte header comes first: two bytes for the
 * special-date count and seven bytes for the day types of Monday through Sunday. Three-byte
 * SpecialDate records follow it. The weekday properties read and write the header directly. The
 * special dates live in a list, which GetData flattens back into the buffer and SetData rebuilds
 * from it. TimeZones is kept alongside but is not part of these bytes.
 */
using RubiconServer.Enums;
using System;
using System.Collections.Generic;

namespace RubiconServer.Configurations.CalendarAndTimeZones
{
    public sealed class Calendar : ConfigObjectBase
    {
        /// <summary>
        /// Header size: two bytes of special-date count plus seven weekday bytes. SPDATESOFFSET
        /// equals it, so special-date records begin right after the header.
        /// </summary>
        private const int DATALENGTH = 9;

        /// <summary>
        /// Weekday day types take bytes 2..8, with Monday at 2 and Sunday at 8.
        /// </summary>
        private const int WEEKOFFSET = 2;
        private const int SPDATESOFFSET = 9;

        #region fields

        public List<TimeZone> TimeZones { get; set; }
        public List<SpecialDate> SpecialDates { get; private set; }
        public DAYTYPE Monday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 0];
            set => Data[WEEKOFFSET + 0] = (byte)value;
        }

        public DAYTYPE Tuesday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 1];
            set => Data[WEEKOFFSET + 1] = (byte)value;
        }

        public DAYTYPE Wednesday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 2];
            set => Data[WEEKOFFSET + 2] = (byte)value;
        }

        public DAYTYPE Thursday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 3];
            set => Data[WEEKOFFSET + 3] = (byte)value;
        }

        public DAYTYPE Friday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 4];
            set => Data[WEEKOFFSET + 4] = (byte)value;
        }


        public DAYTYPE Saturday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 5];
            set => Data[WEEKOFFSET + 5] = (byte)value;
        }

        public DAYTYPE Sunday
        {
            get => (DAYTYPE)Data[WEEKOFFSET + 6];
            set => Data[WEEKOFFSET + 6] = (byte)value;
        }

        #endregion fields

        #region methods

        /// <summary>
        /// Defaults: Monday to Friday are workdays and the weekend is holiday. There are twelve
        /// special dates with Year 0, which SpecialDate treats as repeating every year, and each
        /// keeps SpecialDate's default day type.
        /// </summary>
        private void setDefaultProperties()
        {
            Monday = DAYTYPE.AC_TZ_WORKDAY;
            Tuesday = DAYTYPE.AC_TZ_WORKDAY;
            Wednesday = DAYTYPE.AC_TZ_WORKDAY;
            Thursday = DAYTYPE.AC_TZ_WORKDAY;
            Friday = DAYTYPE.AC_TZ_WORKDAY;
            Saturday = DAYTYPE.AC_TZ_HOLIDAY;
            Sunday = DAYTYPE.AC_TZ_HOLIDAY;
            SpecialDates = new List<SpecialDate>()
            {
           new SpecialDate() { Day = 1, Month = 1, Year = 0 },
            new SpecialDate() { Day = 2, Month = 1, Year = 0 },
            new SpecialDate() { Day = 3, Month = 1, Year = 0 },
            new SpecialDate() { Day = 4, Month = 1, Year = 0 },
            new SpecialDate() { Day = 5, Month = 1, Year = 0 },
            new SpecialDate() { Day = 7, Month = 1, Year = 0 },
            new SpecialDate() { Day = 23, Month = 2, Year = 0 },
            new SpecialDate() { Day = 8, Month = 3, Year = 0 },
            new SpecialDate() { Day = 1, Month = 5, Year = 0 },
            new SpecialDate() { Day = 9, Month = 5, Year = 0 },
            new SpecialDate() { Day = 12, Month = 6, Year = 0 },
            new SpecialDate() { Day = 4, Month = 11, Year = 0 }
            };
            TimeZones = new List<TimeZone>();
        }

        public override byte[] GetData()
        {
            // Sizes the output from the current list; for example, twelve special dates give 9 +
            // 12 * 3 = 45 bytes.
            byte[] data = new byte[DATALENGTH + SpecialDates.Count * 3];
            // The count goes into the old buffer first so that the header copy on the next line
            // carries it. It is stored as an unsigned 16-bit value in the machine's byte order.
            BitConverter.GetBytes((ushort)SpecialDates.Count).CopyTo(Data, 0);
            Array.Copy(Data, 0, data, 0, DATALENGTH);
            int i = SPDATESOFFSET;
            foreach (SpecialDate spdate in SpecialDates)
            {
                Array.Copy(spdate.GetData(), 0, data, i, 3);
                i += 3;
            }
            // Data is replaced by the newly built array, so later weekday writes go to the new
            // buffer.
            Data = data;
            return Data;
        }

        public override void SetData(byte[] data)
        {
            // The count in bytes 0..1 is not read. The number of records follows from the buffer
            // length, one per 3 bytes after offset 9, so a 9-byte buffer gives an empty list.
            Data = data;
            SpecialDates = new List<SpecialDate>();
            for (int i = SPDATESOFFSET; i < Data.Length; i += 3)
            {
                byte[] mas = new byte[3];
                Array.Copy(Data, i, mas, 0, 3);
                SpecialDate spdate = new(mas);
                SpecialDates.Add(spdate);
            }
        }
        #endregion methods

        #region ctors

        public Calendar() : base(new byte[DATALENGTH])
        {
            setDefaultProperties();
        }

        /// <summary>
        /// TimeZones starts empty because these bytes do not carry time zones.
        /// </summary>
        public Calendar(byte[] data) : base(data)
        {
            TimeZones = new();
            SetData(data);
        }
        #endregion ctors

    }
}
