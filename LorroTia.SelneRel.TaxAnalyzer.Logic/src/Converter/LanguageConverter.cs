using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using System;
using System.Globalization;
using System.Reflection;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for converting the language of the tax calculator to the excel language code and returning the culture based on the excel language code.</summary>
    internal class LanguageConverter : IExcelConverter<CultureInfo, CultureInfo>
    {
        #region Constants

        /// <summary>german as code to be used in excel.</summary>
        private const string LANGUAGE_CODE_GERMAN = "2";

        /// <summary>french as code to be used in excel.</summary>
        private const string LANGUAGE_CODE_FRENCH = "3";

        /// <summary>english as code to be used in excel.</summary>
        private const string LANGUAGE_CODE_ENGLISH = "4";

        /// <summary>italian as code to be used in excel.</summary>
        private const string LANGUAGE_CODE_ITALIAN = "5";

        /// <summary>Culture name that represents german as used in tax calculations.</summary>
        private const string TAX_CULTURE_GERMAN = "de-CH";

        /// <summary>Culture name that represents french as used in tax calculations.</summary>
        private const string TAX_CULTURE_FRENCH = "fr-CH";

        /// <summary>Culture name that represents english as used in tax calculations.</summary>
        private const string TAX_CULTURE_ENGLISH = "en-US";

        /// <summary>Culture name that represents italian as used in tax calculations.</summary>
        private const string TAX_CULTURE_ITALIAN = "it-CH";

        /// <summary>Culture name to be used in excel for german.</summary>
        private const string EXCEL_CULTURE_GERMAN = "de";

        /// <summary>Culture name to be used in excel for french.</summary>
        private const string EXCEL_CULTURE_FRENCH = "fr";

        /// <summary>Culture name to be used in excel for english.</summary>
        private const string EXCEL_CULTURE_ENGLISH = "en";

        /// <summary>Culture name to be used in excel for italian.</summary>
        private const string EXCEL_CULTURE_ITALIAN = "it";

        #endregion Constants

        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static LanguageConverter instance;

        /// <summary>The application logger instance.</summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="LanguageConverter"/> class.</summary>
        private LanguageConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static LanguageConverter Instance
        {
            // Lazily created without locking; concurrent first calls may build more than one
            // instance, which is harmless since the class keeps no per-instance state.
            get { return instance ?? (instance = new LanguageConverter()); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>Converts the tax culture to a excel culture code.</summary>
        /// <param name="value">The tax culture that should be converted.</param>
        /// <returns>The language code to be used in excel.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the argument culture is not set.</exception>
        /// <exception cref="System.InvalidCastException">Thrown when the language is an unknown language.</exception>
        /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.IExcelConverter{TSelneRel, TVelbeVik}.Convert(TSelneRel)" />
        public string Convert(CultureInfo value)
        {
            string excelLanguageCode = null;

            // A null culture is rejected up front so the name comparisons below never dereference
            // null.
            if (value == null)
            {
                Logger.Debug("Cannot translate languge to excel language, culture has not been specified (is null)");
                throw new ArgumentNullException("value");
            }

            // Only the exact culture names de-CH, fr-CH, en-US and it-CH are recognised, compared
            // without regard to case; neutral or other regional cultures such as "de" or "en-GB"
            // fall through and are rejected below.
            if (string.Equals(value.Name, TAX_CULTURE_GERMAN, StringComparison.OrdinalIgnoreCase))
            {
                excelLanguageCode = LANGUAGE_CODE_GERMAN;
            }
            else if (string.Equals(value.Name, TAX_CULTURE_FRENCH, StringComparison.OrdinalIgnoreCase))
            {
                excelLanguageCode = LANGUAGE_CODE_FRENCH;
            }
            else if (string.Equals(value.Name, TAX_CULTURE_ENGLISH, StringComparison.OrdinalIgnoreCase))
            {
                excelLanguageCode = LANGUAGE_CODE_ENGLISH;
            }
            else if (string.Equals(value.Name, TAX_CULTURE_ITALIAN, StringComparison.OrdinalIgnoreCase))
            {
                excelLanguageCode = LANGUAGE_CODE_ITALIAN;
            }

            // A null code here means none of the four tax cultures matched, so the culture is
            // treated as unsupported.
            if (excelLanguageCode == null)
            {
                Logger.DebugFormat("Cannot translate language '{0}' to excel language", value.Name);
                throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertLanguage, value.Name));
            }

            return excelLanguageCode;
        }

        /// <summary>Converts the excel language code to the tax culture.</summary>
        /// <param name="value">The excel language code that should be translated to a culture.</param>
        /// <returns>The tax calculator culture to be used.</returns>
        /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.IExcelConverter{TSelneRel, TVelbeVik}.Convert(TVelbeVik)" />
        public CultureInfo Convert(string value)
        {
            // Maps the codes "2" to "5" back to neutral cultures (de, fr, en, it), not to the
            // regional cultures accepted by the other overload, so a round trip from de-CH yields
            // "de".
            string cultureName = null;

            if (string.Equals(value, LANGUAGE_CODE_GERMAN, StringComparison.OrdinalIgnoreCase))
            {
                cultureName = EXCEL_CULTURE_GERMAN;
            }
            else if (string.Equals(value, LANGUAGE_CODE_FRENCH, StringComparison.OrdinalIgnoreCase))
            {
                cultureName = EXCEL_CULTURE_FRENCH;
            }
            else if (string.Equals(value, LANGUAGE_CODE_ENGLISH, StringComparison.OrdinalIgnoreCase))
            {
                cultureName = EXCEL_CULTURE_ENGLISH;
            }
            else if (string.Equals(value, LANGUAGE_CODE_ITALIAN, StringComparison.OrdinalIgnoreCase))
            {
                cultureName = EXCEL_CULTURE_ITALIAN;
            }

            CultureInfo culture = null;
            // Unlike the other overload, an unknown or null code does not throw: it is logged as
            // an error and null is returned, so callers must handle a null culture.
            if (cultureName == null)
            {
                Logger.ErrorFormat("Cannot translate language {0} to culture name", value);
            }
            else
            {
                culture = new CultureInfo(cultureName);
            }

            // Logged for both outcomes, so a failed lookup also produces a "Converted" debug entry
            // with an empty target.
            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, culture);
            return culture;
        }

        #endregion Public Methods
    }
}
