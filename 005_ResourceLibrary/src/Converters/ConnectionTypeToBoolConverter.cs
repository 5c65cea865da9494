/*
 * Maps a ConnectionType to a checked state for two bound toggles, picked by parameter, and maps a
 * checked toggle back to its type.
 */
using RubiconServer.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    class ConnectionTypeToBoolConverter : IValueConverter
    {
        #region IValueConverter Members  
        /// <summary>
        /// Returns true only when the value matches the type named by the parameter: "com" stands
        /// for RS485 and "ethernet" for Ethernet. For example, RS485 with "ethernet" gives false. A
        /// null value or parameter, or any other parameter text, yields null. A value that is not a
        /// ConnectionType throws on the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }

            string param = (string)parameter;
            ConnectionType type = (ConnectionType)value;

            switch (param)
            {
                case "com":
                    return type == ConnectionType.RS485;
                case "ethernet":
                    return type == ConnectionType.Ethernet;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the button being checked writes its type back; the one being unchecked writes
            // nothing, so the choice does not revert.
            if (!(value is bool isChecked && isChecked)) return Binding.DoNothing;
            // An unknown or missing parameter on a checked toggle returns null instead of a type.
            switch (parameter as string)
            {
                case "com":
                    return ConnectionType.RS485;
                case "ethernet":
                    return ConnectionType.Ethernet;
                default:
                    return null;
            }
        }
        #endregion
    }
}
