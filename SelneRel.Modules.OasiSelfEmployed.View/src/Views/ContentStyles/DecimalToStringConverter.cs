/*
 * Formats a decimal for display in the current culture's number format, with group separators. A
 * string converter parameter gives the number of decimal places, and the default is zero. For
 * example, 1234.5 with parameter "2" becomes format "N2", giving "1,234.50" under an English
 * culture. A null value shows as an empty string, and ConvertBack throws, so the converter suits
 * one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Views.ContentStyles
{
    public class DecimalToStringConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var emptyString = string.Empty;

            if (value == null)
            {
                return emptyString;
            }

            var decimalFormat = "0";

            var parameterValue = parameter as string;
            if (parameterValue != null)
            {
                decimalFormat = parameterValue;
            }

            // Unboxing requires a boxed decimal. Any other numeric type, such as double, throws
            // InvalidCastException here.
            var decimalToConvert = (decimal)value;


            var converterFormat = string.Format(CultureInfo.CurrentCulture, "N{0}", decimalFormat);
            return decimalToConvert.ToString(converterFormat, CultureInfo.CurrentCulture);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
