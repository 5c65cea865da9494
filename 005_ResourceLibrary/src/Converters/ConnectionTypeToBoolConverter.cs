using RubiconServer.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    /// <summary>
    /// Drives a pair of radio buttons: the parameter "com" or "ethernet" selects which connection
    /// type this binding represents.
    /// </summary>
    class ConnectionTypeToBoolConverter : IValueConverter
    {
        #region IValueConverter Members  
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                // Null tells the binding there is no value, rather than reporting false.
                return null;
            }

            string param = (string)parameter;
            ConnectionType type = (ConnectionType)value;

            switch (param)
            {
                case "com":
                    return type == ConnectionType.CT_COM;
                case "ethernet":
                    return type == ConnectionType.CT_ETHERNET;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Ignores the incoming value, so unchecking a button also writes that button's type
            // back.
            switch (parameter as string)
            {
                case "com":
                    return ConnectionType.CT_COM;
                case "ethernet":
                    return ConnectionType.CT_ETHERNET;
                default:
                    return null;
            }
        }
        #endregion
    }
}
