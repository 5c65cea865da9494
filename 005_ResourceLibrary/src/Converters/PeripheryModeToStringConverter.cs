/*
 * Turns a PeripheryMode into either a description of which inputs and devices can be added to an
 * area, or a Visibility, depending on the parameter. This binding works one way only.
 */
using RubiconServer;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ResourceLibrary.Converters
{
    class PeripheryModeToStringConverter : IValueConverter
    {
        #region IValueConverter Members  
        /// <summary>
        /// With the parameter "description", Mode1 to Mode4 each return two lines of text, the
        /// available items first and the unavailable ones second, joined by Environment.NewLine;
        /// any other mode returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            PeripheryMode mode = (PeripheryMode)value;
            var pm = parameter as string;

            if (pm != null && pm.Equals("description"))
            {
                switch (mode)
                {
                    case PeripheryMode.Mode1:
                        return "Доступны для добавления в область: Вход 1, Вход 2, Вход 3, Вход 4, Выход 3, Выход 4, Выход 5, Реле 1." + Environment.NewLine +
                               "Не доступны: УСК ТД 1.1, УСК ТД 1.2, УСК 1, УСК 2.";
                    case PeripheryMode.Mode2:
                        return "Доступны для добавления в область: только УСК ТД 1.1." + Environment.NewLine +
                               "Не доступны: УСК ТД 1.2, УСК 1, УСК 2, Вход 1, Вход 2, Вход 3, Вход 4, Реле 1, Выход 3, Выход 4, Выход 5.";
                    case PeripheryMode.Mode3:
                        return "Доступны для добавления в область: УСК ТД 1.1, УСК ТД 1.2, Вход 1" + Environment.NewLine +
                               "Не доступны: УСК 1, УСК 2, Вход 2, Вход 3, Вход 4, Реле 1, Выход 3, Выход 4, Выход 5.";
                    case PeripheryMode.Mode4:
                        return "Доступны для добавления в область: УСК 1, УСК 2, Вход 1, Вход 2, Реле 1." + Environment.NewLine +
                               "Не доступны: УСК ТД 1.1, УСК ТД 1.2, Вход 3, Вход 4, Выход 3, Выход 4, Выход 5.";
                    default:
                        return null;
                }
            }
            // Any other parameter, including none, gives Visible only for Mode2 and Mode3, the two
            // modes whose text lists the TD devices as available, and Collapsed otherwise.
            return mode == PeripheryMode.Mode2 || mode == PeripheryMode.Mode3 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Converting back throws, so bindings that use this converter must not write to the
        /// source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
