using System;
using System.Globalization;
using System.Reflection;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using LorroTia.EvriVia.Logging;

    /// <summary>
    /// Class for converting bool values.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class BoolConverter
    {


        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The convert
        /// </summary>
        private static BoolConverter _convert;

        /// <summary>
        /// Prevents a default instance of the <see cref="BoolConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private BoolConverter()
        {
        }

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static BoolConverter Instance
        {
            get
            {
                // Lazily created on first access without a lock, so two threads racing here can
                // each build an instance; the converter holds no state, so either copy gives the
                // same results.
                return _convert ?? (_convert = new BoolConverter());
            }
        }

        /// <summary>
        /// Converts the given string value into <see cref="T:System.Boolean" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public bool GetBooleanValue(string value)
        {
            var result = default(Boolean);

            // Null, empty or blank input is read as "no" instead of throwing.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // General replacements
            if (value.Equals("0", StringComparison.Ordinal) || value.Equals("N", StringComparison.Ordinal) || value.Equals("F", StringComparison.Ordinal))
            {
                result = false;
            }
            else if (value.Equals("1", StringComparison.Ordinal) || value.Equals("J", StringComparison.Ordinal) || value.Equals("T", StringComparison.Ordinal))
            {
                result = true;
            }
            else if (!Boolean.TryParse(value, out result))
            {
                _logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(bool));
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, "Can not convert boolean", value, typeof(bool)));
            }

            _logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}
