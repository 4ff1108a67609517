using System;
using System.Globalization;
using System.Reflection;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using LorroTia.EvriVia.Logging;

    /// <summary>
    /// Class for converting decimal null values.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class DecimalNullConverter
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The converter
        /// </summary>
        private static readonly System.Lazy<DecimalNullConverter> _converter =
            new System.Lazy<DecimalNullConverter>(() => new DecimalNullConverter());

        /// <summary>
        /// Prevents a default instance of the <see cref="DecimalNullConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private DecimalNullConverter()
        {
        }


        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DecimalNullConverter Instance
        {
            get
            {
                return _converter.Value;
            }
        }

        /// <summary>
        /// Converts the given string value into <see cref="T:System.Decimal" />, using zero when no value can be read.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public decimal GetDecimalValueOrZero(string value)
        {
            // Blank and unreadable input both collapse to 0 here, so callers cannot tell them from
            // a real zero.
            return GetDecimalValue(value).GetValueOrDefault();
        }

        /// <summary>
        /// Converts the given string value into <see cref="T:System.Nullable`1" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public decimal? GetDecimalValue(string value)
        {
            decimal? result = default(Decimal?);
            // Null means no value was read; it is kept apart from a parsed zero.
            if (string.IsNullOrWhiteSpace(value))
            {
                return result;
            }

            // Only a leading sign and a decimal point are allowed, so "1,234.50" fails and gives
            // null, unlike the non-null decimal converter which accepts group separators;
            // surrounding white space also makes the parse fail.
            if (!decimal.TryParse(
                value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture,
                out var parsedValue))
            {
                _logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(int));
                return result;
            }

            _logger.DebugFormat("Converted value from '{0}' to '{1}'", value, parsedValue);
            result = parsedValue;

            return result;
        }
    }
}
