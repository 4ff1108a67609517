using System;
using System.Globalization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for social security benefit contributions.
    /// </summary>
    internal class ContributionTypeConverter : ConverterLogic.ConverterBase<int, ContributionType>
    {
        #region Variables

        /// <summary>The singleton instance of the contribution type converter.</summary>
        private static ContributionTypeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="ContributionTypeConverter"/> class from being created.</summary>
        private ContributionTypeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the contribution type converter.
        /// </summary>
        public static ContributionTypeConverter Instance => instance ?? (instance = new ContributionTypeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given string to a value.
        /// </summary>
        /// <param name="value">The string that should be converted to a value.</param>
        /// <returns>A value that represents the given string.</returns>
        /// <exception cref="InvalidCastException">
        /// Cannot convert value '<paramref name="value"/>' to type 'ContributionType'.
        /// </exception>
        protected override ContributionType DoConvert(string value)
        {
            // Enum.TryParse matches member names case-sensitively, and it also accepts any integer
            // text, even one that matches no defined member. For example, "999" parses
            // successfully.
            if (!Enum.TryParse(value, out ContributionType result))
            {
                Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(ContributionType));
                // Null is replaced by an empty string so the message can still be formatted.
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(ContributionType)));
            }

            return result;
        }

        #endregion
    }
}
