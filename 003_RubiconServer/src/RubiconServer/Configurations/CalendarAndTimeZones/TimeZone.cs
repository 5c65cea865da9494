/*
 * Holds one time zone as a list of TimeInterval records and an optional name. Its number is 1..16,
 * matching the file IDs 0x6201..0x6210. GetData and SetData convert between the list and a byte
 * image laid out as interval count, name length, the 5-byte intervals, then the name bytes. When
 * no name is stored, a default of "ВГ " plus the number is used.
 */
using System;
using System.Collections.Generic;

namespace RubiconServer.Configurations.CalendarAndTimeZones
{
    public sealed class TimeZone : ConfigObjectBase
    {
        private const int DATALENGTH = 2;
        private const ushort CALENDAR_ID = 0x6200;
        public const ushort FIRST_TZ = 0x6201;
        public const ushort LAST_TZ = 0x6210;
        /// <summary>
        /// Example: Number 3 gives 0x6200 | 3 = 0x6203.
        /// </summary>
        public ushort FileID => (ushort)(CALENDAR_ID | Number);
        public List<TimeInterval> TimeIntervals { get; private set; }

        private byte _number;
        public byte Number
        {
            get => _number;
            set
            {
                _number = value;
                Name = setName();
            }
        }

        private string _name;
        /// <summary>
        /// Any assignment through the Name setter clears this flag; after that, setName returns the
        /// stored name instead of building one.
        /// </summary>
        private bool _isDefaultName = true;
        public string Name
        {
            get => _name;
            set
            {
                _isDefaultName = false;
                _name = value;
            }
        }

        /// <summary>
        /// Parses a 2-byte zero image, which gives no intervals and the default name for number 0.
        /// </summary>
        public TimeZone() : this(new byte[DATALENGTH])
        {
            TimeIntervals = new();
        }
        public TimeZone(byte number) : this()
        {
            Number = number;
        }

        public TimeZone(byte[] data): base(data)
        {
            TimeIntervals = new();
            SetData(Data);
        }

        public override byte[] GetData()
        {
            // A null or empty name is written as zero bytes, so its length byte is 0.
            byte[] nameData = string.IsNullOrEmpty(Name) ? new byte[0] : Utils.Utils.SetName(Name, false);

            // Example: two intervals and a 4-byte name give 2 + 10 + 4 = 16 bytes.
            byte[] tzData = new byte[DATALENGTH + TimeIntervals.Count * TimeInterval.DATALENGTH + nameData.Length];

            // The count and the name length each take a single byte.
            tzData[0] = (byte)TimeIntervals.Count;
            tzData[1] = (byte)nameData.Length;
            int i = DATALENGTH;
            foreach (TimeInterval timeInterval in TimeIntervals)
            {
                timeInterval.GetData().CopyTo(tzData, i);
                i += TimeInterval.DATALENGTH;
            }
            nameData.CopyTo(tzData, i);
            return tzData;
        }
        public override void SetData(byte[] data)
        {
            // Null or empty input leaves the current intervals and name unchanged.
            if (data == default || data.Length == 0)
                return;
            byte cnt = data[0];
            byte len = data[1];
            TimeIntervals = new List<TimeInterval>();
            for (int i = DATALENGTH; i < data.Length - DATALENGTH - len; i += TimeInterval.DATALENGTH)
            {
                byte[] mas = new byte[TimeInterval.DATALENGTH];
                Array.Copy(data, i, mas, 0, TimeInterval.DATALENGTH);
                TimeInterval timeInterval = new(mas);
                TimeIntervals.Add(timeInterval);

            }
            // With no stored name, _name is assigned directly so that the default flag stays on.
            if (len != 0)
                Name = Utils.Utils.GetName(data, DATALENGTH + cnt * TimeInterval.DATALENGTH, len);
            else
                _name = setName();
        }

        public override string ToString()
        {
            return Name;
        }

        string setName()
        {
            if (_isDefaultName)
                return "ВГ " + Number.ToString();
            return _name;
        }

    }
}
