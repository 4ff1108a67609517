// ReSharper disable RedundantNameQualifier
#region

using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

#endregion

namespace LorroTia.EvriVia.WpfControls.Converter
{
    #region

    #endregion

    /// <summary>
    ///     Converts multiple boolean values to prefered visibility values
    ///     Use parameter <strong>Collapsed</strong> to return <see cref="Visibility.Collapsed" /> otherwhise <see cref="Visibility.Hidden" />
    /// </summary>
    public class MultiBooleanAndToVisibilityConverter : IMultiValueConverter
    {
        private const string PARAMETERVALUE_COLLAPSED = "Collapsed";

        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = Visibility.Hidden;

            // Any other parameter, including none, hides the element but keeps its layout space.
            if (string.Equals(parameter as string, PARAMETERVALUE_COLLAPSED, StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = Visibility.Collapsed;
            }

            if (values != null &&
                values.Any())
            {
                // Any non-boolean entry, including UnsetValue or null, counts as not true.
                if (values.Any(value => !(value is bool) || !(bool)value))
                {
                    return returnValue;
                }

                return Visibility.Visible;
            }

            // With no values the element is hidden as well, not shown.
            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion
    }
}
// ReSharper restore RedundantNameQualifier
