/*
 * Compares the bound DefaultButtonType with the one given as converter parameter, so each
 * RadioButton is checked only for its own type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LorroTia.SelneRel.TaxWindow
{
    /// <summary>
    /// Converter that converts from DefaultButtonType to Boolean to correctly set the IsChecked property in a RadioButton-Control.
    /// </summary>
    public class DefaultButtonTypeToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns false rather than an error when either value is null or of another type, so
            // a missing parameter leaves the button unchecked.
            if (parameter is DefaultButtonType && value is DefaultButtonType)
            {
                DefaultButtonType radioButtonParameter = (DefaultButtonType)parameter;
                DefaultButtonType defaultButtonType = (DefaultButtonType)value;
                if (radioButtonParameter == defaultButtonType)
                {
                    return true;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
