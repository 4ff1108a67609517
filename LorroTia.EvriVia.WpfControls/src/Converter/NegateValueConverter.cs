/*
 * Displays a number with its sign flipped and maps edited values back through the same flip.
 * Convert returns a string formatted for the current culture. ConvertBack either parses a string
 * into the binding's target type through TryParseValueToExpectedTypeNegated or flips a boxed
 * number through Invert. Both directions multiply by FACTOR, so applying one after the other
 * restores the source value.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

#endregion

namespace LorroTia.EvriVia.WpfControls.Converter
{
    public class NegateValueConverter : IValueConverter
    {
        /// <summary>
        /// Multiplying by this int keeps the operand's type for double, decimal, float and long,
        /// but short operands come out as int.
        /// </summary>
        private const int FACTOR = -1;

        #region IValueConverter Members

        /// <summary>
        /// Negates the value, rounds double, decimal and float to the requested digits, and formats
        /// the result with the N pattern in the current culture. Example: 1234.567 with parameter 2
        /// rounds to -1234.57 and formats as "-1,234.57" in en-US, while int 5 gives "-5". Integral
        /// types skip rounding, and any other type, including null, returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formatstring = "N0";

            // HINT: exception analysis: expected parameter as int
            var digitsAfterComma = 0;

            // The parameter may be any value that System.Convert.ToInt32 accepts, so a string "2"
            // set in XAML works. A value of zero or below leaves the format at N0.
            if (parameter != null)
            {
                digitsAfterComma = System.Convert.ToInt32(parameter); // parameter is all the time int value, cast the value to int is enough
                if (digitsAfterComma > 0)
                {
                    formatstring = $"N{digitsAfterComma}";
                }
            }

            if (value is double)
            {
                return Math.Round((double) value*FACTOR, digitsAfterComma).ToString(formatstring, CultureInfo.CurrentCulture);
            }
            if (value is decimal)
            {
                return Math.Round((decimal) value*FACTOR, digitsAfterComma).ToString(formatstring, CultureInfo.CurrentCulture);
            }
            if (value is int)
            {
                return ((int) value*FACTOR).ToString(formatstring, CultureInfo.CurrentCulture);
            }
            if (value is float)
            {
                return Math.Round((float) value*FACTOR, digitsAfterComma).ToString(formatstring, CultureInfo.CurrentCulture);
            }
            if (value is long)
            {
                return ((long) value*FACTOR).ToString(formatstring, CultureInfo.CurrentCulture);
            }
            if (value is short)
            {
                return ((short) value*FACTOR).ToString(formatstring, CultureInfo.CurrentCulture);
            }

            return null;
        }

        /// <summary>
        /// A string is parsed into targetType and negated, and any other value is negated as it is.
        /// Failures give DependencyProperty.UnsetValue, which tells the binding to leave the source
        /// unchanged. A string that fails to parse does not fall through to Invert.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException(nameof(targetType));
            }

            var sValue = value as string;
            if (sValue != null)
            {
                object result;
                if (TryParseValueToExpectedTypeNegated(targetType, sValue, out result))
                {
                    return result;
                }
            }
            else
            {
                // HINT: Type was not of type string, try to invert it simply
                object invertResult = Invert(value);
                if (invertResult != null)
                {
                    return invertResult;
                }
            }

            return DependencyProperty.UnsetValue;
        }


        /// <summary>
        /// Returns the negated value boxed as its own type, or null for any type not listed, which
        /// ConvertBack turns into UnsetValue.
        /// </summary>
        private object Invert(object value)
        {
            if (value is double)
            {
                return (double) value*FACTOR;
            }
            if (value is decimal)
            {
                return (decimal) value*FACTOR;
            }
            if (value is int)
            {
                return (int) value*FACTOR;
            }
            if (value is float)
            {
                return (float) value*FACTOR;
            }
            if (value is long)
            {
                return (long) value*FACTOR;
            }
            if (value is short)
            {
                // The multiplication widens to int, so cast back to box as short.
                return (short) ((short) value*FACTOR);
            }

            return null;
        }

        /// <summary>
        /// Only exact matches of the six numeric types are handled, so a nullable target such as
        /// int? matches no branch and returns false. Integral types parse with NumberStyles.Number
        /// in the current culture, so "-1,234" as produced by Convert becomes 1234 again in en-US.
        /// Double, decimal and float use the default TryParse overloads.
        /// </summary>
        private bool TryParseValueToExpectedTypeNegated(Type targetType, string valueToParse, out object result)
        {
            if (null == targetType)
            {
                throw new ArgumentNullException(nameof(targetType));
            }

            result = null;

            if (valueToParse == null)
            {
                return false;
            }

            if (targetType == typeof (double))
            {
                double valueAsDouble;
                if (double.TryParse(valueToParse, out valueAsDouble))
                {
                    result = valueAsDouble*FACTOR;
                    return true;
                }
            }
            else if (targetType == typeof (decimal))
            {
                decimal valueAsDecimal;
                if (decimal.TryParse(valueToParse, out valueAsDecimal))
                {
                    result = valueAsDecimal*FACTOR;
                    return true;
                }
            }
            else if (targetType == typeof (int))
            {
                int valueAsInt;
                if (int.TryParse(valueToParse, NumberStyles.Number, CultureInfo.CurrentCulture, out valueAsInt))
                {
                    result = valueAsInt*FACTOR;
                    return true;
                }
            }
            else if (targetType == typeof (float))
            {
                float valueAsFloat;
                if (float.TryParse(valueToParse, out valueAsFloat))
                {
                    result = valueAsFloat*FACTOR;
                    return true;
                }
            }
            else if (targetType == typeof (long))
            {
                long valueAsLong;
                if (long.TryParse(valueToParse, NumberStyles.Number, CultureInfo.CurrentCulture, out valueAsLong))
                {
                    result = valueAsLong*FACTOR;
                    return true;
                }
            }
            else if (targetType == typeof (short))
            {
                short valueAsShort;
                if (short.TryParse(valueToParse, NumberStyles.Number, CultureInfo.CurrentCulture, out valueAsShort))
                {
                    // The multiplication widens to int, so cast back to box as short.
                    result = (short) (valueAsShort*FACTOR);
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
