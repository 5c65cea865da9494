/*
 * WPF value converter between a boxed double and a pixel-sized GridLength. Null maps to null in
 * both directions, and any other input must be a boxed double or GridLength respectively.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ValreVia.UI.Helpers.Converters
{
	class GridWidthConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value != null) return new GridLength((double)value);
            return null;
		}
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            var wid = (GridLength?)value;
            return wid?.Value;
        }
    }
}
