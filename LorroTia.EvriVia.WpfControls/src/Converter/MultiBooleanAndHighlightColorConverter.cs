/*
 * Chooses a background brush for a multi-binding: the yellow highlight brush when at least one
 * input is a boolean and every boolean input is true, otherwise the default brush. Non-boolean
 * inputs such as unset values are skipped rather than counted as false, and a null or empty array
 * yields the default brush. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace LorroTia.EvriVia.WpfControls.Converter
{
    /// <summary>
    /// Converts and multiple boolean values and returns a <see cref="SolidColorBrush"/>
    /// </summary>
   public class MultiBooleanAndHighlightColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var defaultColor = new SolidColorBrush(Color.FromRgb(242,245,250));
            //highlight yellow
            var highlightColor = new SolidColorBrush(Color.FromRgb(255,255,153));
            object returnValue = defaultColor;
            if (values != null &&
               values.Any())
            {
                // A false ends the scan at once. Example: {true, null, true} gives the highlight
                // brush, {true, false} gives the default, and {null} gives the default because
                // nothing changes returnValue.
                for (var i = 0; i < values.Length; i++)
                {
                    var value = values[i];

                    if (value is bool)
                    {
                        var boolValue = (bool)value;
                        if (boolValue)
                        {
                            returnValue = highlightColor;
                        }
                        else
                        {
                            return new SolidColorBrush(Color.FromRgb(242,245,250));
                        }
                    }
                }
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
