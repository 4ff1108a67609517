using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Properties;
using System;
using System.Globalization;
using System.Reflection;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for communities.</summary>
    internal class MunicipalityConverter
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static MunicipalityConverter instance;

        /// <summary>The application logger instance.</summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="MunicipalityConverter"/> class.</summary>
        private MunicipalityConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static MunicipalityConverter Instance
        {
            // Lazily created without locking; a second instance from a race behaves identically.
            get { return instance ?? (instance = new MunicipalityConverter()); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>Checks the passed municipality for the given canton and year. An empty string will be converted to an empty string.</summary>
        /// <param name="value">The municipality that should be converted.</param>
        /// <param name="canton">The canton for which the municipality is checked.</param>
        /// <param name="year">The year of the tax calculation.</param>
        /// <returns>A string representing the municipality.</returns>
        /// <exception cref="System.InvalidCastException">Is thrown when the string can not be converted to the given type.</exception>
        public string Convert(string value, string canton, int year)
        {
            // Null or empty input is passed through as an empty string without consulting the tax
            // calculator; whitespace-only text is not caught here and goes on to the existence
            // check.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Validity depends on year and canton as well as the name, so the same municipality
            // text may pass for one year and fail for another.
            if (TaxCalculator.Instance.MunicipalityExists(year, canton, value))
            {
                // The input is returned unchanged; this method validates rather than transforms.
                return value;
            }

            Logger.DebugFormat("Can not convert value from '{0}' to municipality", value);
            throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCannotConvertValueAndValueFromToType, value, canton, "municipality"));
        }

        #endregion Public Methods
    }
}
