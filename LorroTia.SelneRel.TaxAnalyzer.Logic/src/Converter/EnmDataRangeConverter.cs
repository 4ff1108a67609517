using System;
using System.Globalization;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for EnmDataRange values.
    /// </summary>
    internal class EnmDataRangeConverter : ConverterLogic.ConverterBase<EnmDataRange, EnmDataRange>
    {
        #region Variables

        /// <summary>The singleton instance of the EnmDataRange converter.</summary>
        private static EnmDataRangeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="EnmDataRangeConverter"/> class from being created.</summary>
        private EnmDataRangeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the EnmDataRange converter.
        /// </summary>
        public static EnmDataRangeConverter Instance => instance ?? (instance = new EnmDataRangeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given string to a value.
        /// </summary>
        /// <param name="value">The string that should be converted to a value.</param>
        /// <returns>A value that represents the given string.</returns>
        protected override EnmDataRange DoConvert(string value)
        {
            // Matching is case-sensitive by member name, and any numeric text is also accepted
            // even if it is not a defined member. An empty string fails and throws.
            if (!Enum.TryParse(value, out EnmDataRange result))
            {
                Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(EnmDataRange));
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(EnmDataRange)));
            }

            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }

        #endregion
    }
}
