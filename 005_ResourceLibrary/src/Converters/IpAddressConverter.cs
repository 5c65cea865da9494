/*
 * Shows an IPAddress as text and parses edited text back into an IPAddress.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    public class IpAddressConverter : IValueConverter
    {
        #region IValueConverter Members  
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            return (value as IPAddress).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string reaches TryParse as null, which fails. Unparsable text
            // therefore gives null rather than an error.
            if (IPAddress.TryParse(value as string, out IPAddress ip) == true)
                return ip;

            return null;
        }
        #endregion
    }
}
