#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

#endregion

namespace LorroTia.EvriVia.WpfControls.Converter
{
    #region

    #endregion

    /// <summary>
    ///     Converts 0.55 to 55
    /// </summary>
    public class DecimalToPercentConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        ///     Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unboxing cast, so the source must be a boxed decimal: 0.55m gives 55, while null
            // or a double throws.
            return (decimal) value*100;
        }

        /// <summary>
        ///     Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack
            (object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal result;
            // Parses with the current culture; non-string input fails the parse instead of
            // throwing.
            if (decimal.TryParse(value as string, out result))
            {
                // 55 becomes 0.55.
                return result/100;
            }
            // UnsetValue tells the binding to skip the update, so the source keeps its old value.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
