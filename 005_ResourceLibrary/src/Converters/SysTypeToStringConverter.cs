/*
 * Gives a display string for an AUType or TalraliaType system type, using each enum's GetString
 * extension. Only the forward direction is supported.
 */
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    class SysTypeToStringConverter : IValueConverter
    {
        #region IValueConverter Members  
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The pattern match picks the GetString overload for AUType or TalraliaType; any other
            // type, or null, yields null.
            switch (value)
            {
                case AUType auType:
                    return auType.GetString();
                case TalraliaType talraliaType:
                    return talraliaType.GetString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Any binding that writes back through this converter gets NotImplementedException, so it
        /// must stay one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
