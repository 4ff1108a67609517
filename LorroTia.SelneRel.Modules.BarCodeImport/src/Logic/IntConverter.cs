using System;
using System.Reflection;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using LorroTia.EvriVia.Logging;

    /// <summary>
    /// Class for converting int values.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class IntConverter
    {

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The convert
        /// </summary>
        private static IntConverter _convert;

        /// <summary>
        /// Prevents a default instance of the <see cref="IntConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private IntConverter()
        {
        }

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IntConverter Instance
        {
            get
            {
                return _convert ?? (_convert = new IntConverter());
            }
            
        }

        /// <summary>
        /// Converts the given string value into <see cref="T:System.Int32" />
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public int GetIntValue(string value)
        {

            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            // Parses with the current culture and allows no decimal point, so "12.5" fails; on
            // failure result stays 0 and is then logged as converted.
            if (!int.TryParse(value, out int result))
            {
                _logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(int));
            }

            _logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return result;
        }
    }
}
