using System;
using System.Globalization;
using System.Windows.Data;

namespace LorroTia.EvriVia.WpfControls.Converter
{
    /// <summary>
    /// Display converter of grid cells: a number 0.1234 is shown as "12.34 %" in the given culture.
    /// A value that is not a number throws (FormatException or InvalidCastException).
    /// </summary>
    public class NumericToPercentDisplayConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDecimal(value, culture).ToString("P2", culture);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
