/*
 * WPF converter that shows an element only while its value, a boxed double, is above zero. Null,
 * zero or negative values collapse it, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ValreVia.UI.Helpers.Converters {
	class ProgressBarVisibilityConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if((value != null) && ((double)value > 0d)) {
				return Visibility.Visible;
			} else {
				return Visibility.Collapsed;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
