/*
 * Converts between DateTime and a packed 32-bit count of seconds since 2000-01-01 00:00, and
 * exposes that value as the 4-byte Time of a system clock configuration. The packing treats every
 * year divisible by four as a leap year, including 2000 itself. PackTime and UnpackTime are
 * static, so other code can use the same encoding without a Clock instance.
 */
using RubiconServer.Enums;
using System;

namespace RubiconServer.Configurations.CalendarAndTimeZones
{
    public sealed class Clock : ConfigObjectBase
    {
        private const int DATALENGTH = 4;

        #region CONSTANTS
        internal static uint[] DaysInMonth =
        {

            31, /* Jan */
            28, /* Feb */
            31, /* Mar */
            30, /* Apr */
            31, /* May */
            30, /* Jun */
            31, /* Jul */
            31, /* Aug */
            30, /* Sep */
            31, /* Oct */
            30, /* Nov */
            31, /* Dec */
        };
        internal static uint[] DaysInMonthInLeapYear =
        {
            31, /* Jan */
            29, /* Feb */
            31, /* Mar */
            30, /* Apr */
            31, /* May */
            30, /* Jun */
            31, /* Jul */
            31, /* Aug */
            30, /* Sep */
            31, /* Oct */
            30, /* Nov */
            31, /* Dec */
        };

        /// <summary>
        /// Day of the year (1-based) on which each month starts. The leap-year table is one day
        /// later from March on.
        /// </summary>
        internal readonly static uint[] FirstDayOfEachMonth = { 1, 32, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335 };
        internal readonly static uint[] FirstDayOfEachMonthInLeapYear = { 1, 32, 61, 92, 122, 153, 183, 214, 245, 275, 306, 336 };
        internal const ulong SECONDS_IN_MIN = 60L;
        internal const ulong SECONDS_IN_HOUR = 3600L;
        internal const ulong SECONDS_IN_DAY = 24 * 3600L;
        internal const ulong SECONDS_IN_YEAR = 365 * 24 * 3600L;
        #endregion CONSTANTS

        public Clock(byte[] data) : base(data) { }
        public Clock() : base(new byte[DATALENGTH]) { }

        #region methods

        public DateTime Time
        {
            get => UnpackTime(BitConverter.ToUInt32(Data, 0));
            set => Data = BitConverter.GetBytes(PackTime(value));
        }
        /// <summary>
        /// First divides by a 365-day year to guess the year. It then divides again after removing
        /// the leap days of earlier years, (year - 1) / 4 + 1, which counts 2000. Example: 31622400
        /// seconds gives 1, then (31622400 - 86400) / 31536000 = 1, leaving 0 seconds into 2001, so
        /// the result is 2001-01-01 00:00:00.
        /// </summary>
        internal static DateTime UnpackTime(ulong packtm)
        {
            int i;
            int mon = 0;
            byte packyear = (byte)(packtm / SECONDS_IN_YEAR);

            if (packyear != 0)
            {
                packyear = Convert.ToByte((packtm - (((ulong)(packyear - 1) / 0x4 + 1) * SECONDS_IN_DAY)) / SECONDS_IN_YEAR);
                if (packyear != 0)
                {
                    packtm -= ((packyear * SECONDS_IN_YEAR) + (((ulong)(packyear - 1) / 0x4 + 1) * SECONDS_IN_DAY));
                }
            }

            // This 1-based day of the year is checked against the month-start table; the last
            // month whose first day is not after it is chosen.
            uint packday = (uint)((packtm / SECONDS_IN_DAY) + 1);

            if ((packyear & 0x3) != 0)
            {
                for (i = 0; i < 12; i++)
                {
                    if (packday >= FirstDayOfEachMonth[i]) mon = (byte)i;
                }
                packtm -= ((FirstDayOfEachMonth[mon] - 1) * SECONDS_IN_DAY);
            }
            else
            {
                for (i = 0; i < 12; i++)
                {
                    if (packday >= FirstDayOfEachMonthInLeapYear[i]) mon = (byte)i;
                }

                packtm -= ((FirstDayOfEachMonthInLeapYear[mon] - 1) * SECONDS_IN_DAY);
            }

            mon += 1;

            int packdate = (byte)(packtm / SECONDS_IN_DAY + 1); packtm %= SECONDS_IN_DAY;
            int hours = (byte)(packtm / SECONDS_IN_HOUR); packtm %= SECONDS_IN_HOUR;
            int mins = (byte)(packtm / SECONDS_IN_MIN);
            int seconds = (byte)(packtm % SECONDS_IN_MIN);
            // The year offset is held in a byte, so only 2000 to 2255 can come out of this.
            return new DateTime(packyear + 2000, mon, packdate, hours, mins, seconds);
        }

        /// <summary>
        /// Adds the seconds of all whole years with their leap days, then the month start from the
        /// common-year table plus one day after February in leap years, then day, hour, minute and
        /// second. Example: 2004-03-01 00:00 gives 4 * 365 + 1 = 1461 days for the years and 59 + 1
        /// = 60 for January and February, 1521 days in all.
        /// </summary>
        public static uint PackTime(DateTime tm)
        {
            ulong t;

            t = 0;

            if (tm.Year - 2000 != 0)
            {
                t += (byte)(tm.Year - 2000) * SECONDS_IN_YEAR + (((ulong)(tm.Year - 2000 - 1) / 0x4 + 1) * SECONDS_IN_DAY);
            }

            t += (FirstDayOfEachMonth[tm.Month - 1] - 1) * SECONDS_IN_DAY;
            if (((tm.Year - 2000) & 0x3) == 0 && tm.Month > 2)
            {
                t += SECONDS_IN_DAY;
            }
            t += (ulong)(tm.Day - 1) * SECONDS_IN_DAY;

            t += ((byte)tm.Hour * SECONDS_IN_HOUR + (byte)tm.Minute * SECONDS_IN_MIN + (byte)tm.Second);

            // Truncated to 32 bits to fit the four bytes behind Time.
            return (uint)t;
        }
        #endregion methods
        protected override ConfigType ConfigType => ConfigType.SYSTEMCLOCK;



    }
}
