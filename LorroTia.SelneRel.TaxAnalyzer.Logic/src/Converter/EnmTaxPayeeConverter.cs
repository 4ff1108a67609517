using System;
using System.Globalization;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for EnmTaxPayee values.
    /// </summary>
    internal class EnmTaxPayeeConverter : ConverterLogic.ConverterBase<EnmTaxPayee, EnmTaxPayee>
    {
        #region Variables

        /// <summary>The singleton instance of the EnmTaxPayee converter.</summary>
        private static EnmTaxPayeeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="EnmTaxPayeeConverter"/> class from being created.</summary>
        private EnmTaxPayeeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the EnmTaxPayee converter.
        /// </summary>
        public static EnmTaxPayeeConverter Instance => instance ?? (instance = new EnmTaxPayeeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given string to a value.
        /// </summary>
        /// <param name="value">The string that should be converted to a value.</param>
        /// <returns>A value that represents the given string.</returns>
        protected override EnmTaxPayee DoConvert(string value)
        {
            // Names are matched case-sensitively, and undefined numeric values are still accepted.
            // Null or empty input fails.
            if (!Enum.TryParse(value, out EnmTaxPayee result))
            {
                Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(EnmTaxPayee));
                // Null is formatted as an empty string so the message can still be built.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(EnmTaxPayee)));
            }

            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }

        #endregion
    }
}
