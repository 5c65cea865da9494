/*
 * WPF value converter whose Convert and ConvertBack both throw NotSupportedException, so no value
 * passes through it in either direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ValreVia.UI.Helpers.Converters
{
	class TCOCtrlsVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
