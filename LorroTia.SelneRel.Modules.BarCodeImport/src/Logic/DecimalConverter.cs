using System;
using System.Globalization;
using System.Reflection;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using LorroTia.EvriVia.Logging;

    /// <summary>
    /// Class for converting decimal values.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class DecimalConverter
    {

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The convert
        /// </summary>
        private static DecimalConverter _convert;

        /// <summary>
        /// Prevents a default instance of the <see cref="DecimalConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private DecimalConverter()
        {
        }

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DecimalConverter Instance
        {
            get
            {
                return _convert ?? (_convert = new DecimalConverter());
            }
            
        }

        /// <summary>
        /// Converts the given string value into <see cref="T:System.Decimal" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public decimal GetDecimalValue(string value)
        {
            // Blank or null input counts as zero.
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            // NumberStyles.Number allows thousands separators and a leading or trailing sign, so
            // "1,234.50" gives 1234.50 with the invariant culture.
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result))
            {
                // On failure TryParse leaves result at 0, so unreadable text silently becomes zero
                // and is then also logged as converted.
                _logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(int));
            }

            _logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}
