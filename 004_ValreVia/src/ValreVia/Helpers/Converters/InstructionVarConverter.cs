/*
 * Maps an ArgumentType to a bool for a pair of two-state controls, where the converter parameter
 * says which state a control stands for. A checked "var" control maps back to Varndid, and
 * anything else maps back to Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RubiconServer.Enums.Script;

namespace ValreVia.Helpers.Converters
{
    class InstructionVarConverter : IValueConverter
    {
        const string constant = "constant";
        const string var = "var";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter the switch is skipped and false is returned; otherwise value is
            // cast to ArgumentType first.
            if(parameter != null)
            switch ((ArgumentType)value)
            {
                case ArgumentType.Default:
                    if (parameter.ToString().Equals(constant))
                        return true;
                        break;
                case ArgumentType.Varndid:
                        if (parameter.ToString().Equals(var))
                            return true;
                    break;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a true value with the "var" parameter gives Varndid, so unchecking either
            // control, or checking the "constant" one, yields Default.
            if (parameter != null && parameter.ToString().Equals(var) && (bool)value)
                    return ArgumentType.Varndid;
            return ArgumentType.Default;
        }
    }
}
