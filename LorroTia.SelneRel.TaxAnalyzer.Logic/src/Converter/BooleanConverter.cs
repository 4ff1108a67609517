using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for boolean logic.
    /// </summary>
    internal class BooleanConverter : ConverterLogic.ConverterBase<bool, bool>
    {
        #region Variables

        /// <summary>The singleton instance of the boolean converter.</summary>
        private static BooleanConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="BooleanConverter"/> class from being created.</summary>
        private BooleanConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the boolean converter.
        /// </summary>
        public static BooleanConverter Instance => instance ?? (instance = new BooleanConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given string to a value.
        /// </summary>
        /// <param name="value">The string that should be converted to a value.</param>
        /// <returns>A value that represents the given string.</returns>
        protected override bool DoConvert(string value)
        {
            // A blank or whitespace-only cell is read as false instead of failing.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            bool converted;
            // The spreadsheet's 0 and 1 are checked first with an exact ordinal match, because
            // bool.TryParse accepts only "true" and "false".
            if (string.Equals(value, "0", StringComparison.Ordinal))
            {
                converted = false;
            }
            else if (string.Equals(value, "1", StringComparison.Ordinal))
            {
                converted = true;
            }
            else if (!bool.TryParse(value, out converted))
            {
                Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(bool));
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(bool)));
            }

            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, converted);
            return converted;
        }

        #endregion
    }
}
