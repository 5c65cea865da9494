/*
 * Converts between a DAYTYPE and a bool in which true means workday, so a single check box can
 * pick workday or holiday.
 */
using RubiconServer.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    public class DayTypeConverter : IValueConverter
    {
        #region IValueConverter Members  
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value reads as unchecked; any non-null value that is not a DAYTYPE throws on
            // the cast.
            if (value == null)
                return false;

            var type = (DAYTYPE)value;

            return type == DAYTYPE.AC_TZ_WORKDAY;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or false value maps to holiday, so unchecking always yields AC_TZ_HOLIDAY.
            if (value != null && (bool)value == true)
            {
                return DAYTYPE.AC_TZ_WORKDAY;
            }

            return DAYTYPE.AC_TZ_HOLIDAY;
        }
        #endregion
    }
}
