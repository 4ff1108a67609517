using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LorroTia.EvriVia.WpfControls.Converter
{
    /// <summary>
    /// Visible for a number greater than zero (such as an element's ActualHeight), otherwise
    /// Collapsed.
    /// </summary>
    public class DoubleToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double number && number > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
