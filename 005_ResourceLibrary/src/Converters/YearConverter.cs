/*
 * Converts a stored byte year, counted from 2000 with 0 meaning every year, into a display year,
 * an every-year flag or a text-box Visibility, selected by parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    class YearConverter : IValueConverter
    {
        #region IValueConverter Members  
        private const string EveryYearParam = "EveryYear";
        private const string YearTextBoxVisibilityParam = "YearTextBoxVisibility";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The value must be a boxed byte; a boxed int here would make the cast throw.
            var year = (byte)value;
            var param = parameter as string;

            if (param != null) // если в конвертер передан параметр конвертации
            {
                switch (param)
                {
                    case EveryYearParam: // определяем, проверяется ли год, или день
                        return year == 0;
                    case YearTextBoxVisibilityParam:
                        return year == 0 ? Visibility.Collapsed : Visibility.Visible;
                    default:
                        return 2010;
                }
            }

            // With no parameter the byte is an offset from 2000, so 21 shows as 2021. 0 shows as
            // 2000, even though 0 is also the every-year marker.
            return year + 2000; // если конвертация не указана - возвращаем год
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A checked every-year box stores 0, and unchecking it stores 10, which shows as 2010.
            if (parameter as string == EveryYearParam) // если установлена конвертация с параметром
            {
                if (value is bool isEveryYear && isEveryYear)
                {
                    return (byte)0;
                }
                return (byte)10;
            }

            if (value == null || !int.TryParse(value.ToString(), out int year))
            {
                return 10;
            }

            // For example, "2025" becomes 25. "1999" becomes -1, which is stored as 128.
            year -= 2000;

            return year >= 0 ? (byte)year : (byte)128;
        }
        #endregion
    }
}
