using System;
using System.Globalization;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for decimal numbers.
    /// </summary>
    public class DecimalConverter
    {
        #region Variables

        /// <summary>The logger.</summary>
        private ILogger logger;

        /// <summary>The singleton instance of the decimal converter.</summary>
        private static DecimalConverter instance;

        #endregion
        
        /// <summary>Gets the logger.</summary>
        protected ILogger Logger => this.logger ?? (logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="DecimalConverter"/> class from being created.</summary>
        private DecimalConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the decimal converter.
        /// </summary>
        public static DecimalConverter Instance => instance ?? (instance = new DecimalConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given string to a decimal number.
        /// </summary>
        /// <param name="value">The string that should be converted.</param>
        /// <param name="decimalSeparator">The decimal separator of the string.</param>
        /// <returns>The number as decimal.</returns>
        public decimal Convert(string value, string decimalSeparator)
        {
            // A blank amount is read as zero.
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            // The culture is cloned because the current culture's NumberFormat can be read-only.
            // The clone can be given the caller's decimal separator without changing global state.
            var currentCulture = CultureInfo.CurrentCulture.Clone() as CultureInfo;
            // Only the decimal separator is replaced, so the group separator still comes from the
            // current culture. If both are the same character, parsing can be ambiguous.
            currentCulture.NumberFormat.NumberDecimalSeparator = decimalSeparator;

            // NumberStyles.Any also accepts currency symbols, thousands separators, parentheses
            // and exponents, as in "1,5E3".
            if (!decimal.TryParse(value, NumberStyles.Any, currentCulture, out var converted))
            {
                // Exponent forms whose result falls outside decimal's range, or that decimal
                // rejects for other reasons, are parsed again as double.
                if (double.TryParse(value, NumberStyles.Any, currentCulture, out var doubleValue))
                {
                    // Values outside the decimal range cannot be converted.
                    if (doubleValue > 7.922816251426434e+28 || doubleValue < -7.922816251426434e+28)
                    {
                        Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(decimal));
                        throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(decimal)));
                    }

                    // This cast rounds to decimal's precision, so very small doubles become 0.
                    converted = (decimal)doubleValue;
                }
                else
                {
                    Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(decimal));
                    throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(decimal)));
                }
            }

            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, converted);
            return converted;
        }

        #endregion
    }
}
