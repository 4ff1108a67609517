using System;
using System.Globalization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for date times.
    /// </summary>
    internal class DateTimeConverter : ConverterBase<DateTime, DateTime>
    {
        #region Variables

        /// <summary>The singleton instance of the date time converter.</summary>
        private static DateTimeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="DateTimeConverter"/> class from being created.</summary>
        private DateTimeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the date time converter.
        /// </summary>
        public static DateTimeConverter Instance => instance ?? (instance = new DateTimeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given value to a string.
        /// </summary>
        /// <param name="value">The value that should be converted to a string.</param>
        /// <returns>A string that represents the given value.</returns>
        protected override string DoConvert(DateTime value) => value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// Converts the given string to a value.
        /// </summary>
        /// <param name="value">The string that should be converted to a value.</param>
        /// <returns>A value that represents the given string.</returns>
        protected override DateTime DoConvert(string value)
        {
            // A blank cell gives the current local date and time, not a fixed date. The result
            // therefore changes from run to run.
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.Now;
            }

            // Text dates are parsed with the current culture, so the same cell text can give a
            // different date on machines with different regional settings.
            if (!DateTime.TryParse(value, out var converted))
            {
                // If text parsing fails, the value is read as an Excel/OLE serial date number, so
                // 45000 gives a date in 2023. A number outside the range FromOADate accepts throws
                // ArgumentException instead of the cast exception.
                if (double.TryParse(value, out var oaValue))
                {
                    converted = DateTime.FromOADate(oaValue);
                }
                else
                {
                    Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(DateTime));
                    throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), typeof(DateTime)));
                }
            }

            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, converted);
            return converted;
        }

        #endregion
    }
}
