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
    ///     Converts 0.55 to 55%
    /// </summary>
    public class DecimalToPercentStringConverter : IValueConverter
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
            // The nullable cast lets null through, but any boxed type other than decimal throws.
            var number = (decimal?) value;
            // P1 multiplies by 100 and uses the current culture: 0.555 becomes about "55.5 %",
            // depending on the culture's pattern.
            return number?.ToString("P1");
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
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                // Empty input clears the source to null rather than rejecting it.
                return null;
            }

            decimal decimalNumber;
                // remove culture specification like "%" or ..
            text = text.Replace(CultureInfo.CurrentCulture.NumberFormat.PercentSymbol, string.Empty).Trim();
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimalNumber))
            {
                // 55 becomes 0.55.
                return decimalNumber/100;
            }
            // Unparseable text also yields null, so it clears the source just like empty text.
            return null;
        }

        #endregion
    }
}
