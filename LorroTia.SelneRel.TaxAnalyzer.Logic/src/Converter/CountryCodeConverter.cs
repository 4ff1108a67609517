using System;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for country codes.
    /// </summary>
    internal class CountryCodeConverter : ConverterLogic.ConverterBase<object, EnmCrossBorderCummuterOrigin>
    {
        #region Variables

        /// <summary>The singleton instance of the country code converter.</summary>
        private static CountryCodeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="CountryCodeConverter"/> class from being created.</summary>
        private CountryCodeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the country code converter.
        /// </summary>
        public static CountryCodeConverter Instance => instance ?? (instance = new CountryCodeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Converts the given value to a string.
        /// </summary>
        /// <param name="value">The value that should be converted to a string.</param>
        /// <returns>A string that represents the given value.</returns>
        protected override string DoConvert(object value)
        {
            // This direction turns the enum into spreadsheet text.
            EnmCrossBorderCummuterOrigin converted;
            // Null and values of any other type give an empty cell instead of throwing.
            if (value != null && value is EnmCrossBorderCummuterOrigin)
            {
                converted = (EnmCrossBorderCummuterOrigin)value;
            }
            else
            {
                return string.Empty;
            }

            switch (converted)
            {
                case EnmCrossBorderCummuterOrigin.Germany:
                    return "DE";
                case EnmCrossBorderCummuterOrigin.Italy:
                    return "IT";
                case EnmCrossBorderCummuterOrigin.France:
                    return "FR";
                case EnmCrossBorderCummuterOrigin.Austria:
                    return "AT";
                case EnmCrossBorderCummuterOrigin.Liechtenstein:
                    return "LI";
                // The None member and any unknown value also give an empty string. This is the
                // same text that an empty cell reads back as None.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Converts the given string to a value.
        /// </summary>
        /// <param name="value">The string that should be converted to a value.</param>
        /// <returns>A value that represents the given string.</returns>
        protected override EnmCrossBorderCummuterOrigin DoConvert(string value)
        {
            // Input matching ignores case, for example "de" gives Germany. A null value throws a
            // NullReferenceException from ToUpperInvariant.
            switch (value.ToUpperInvariant())
            {
                case "DE":
                    return EnmCrossBorderCummuterOrigin.Germany;
                case "IT":
                    return EnmCrossBorderCummuterOrigin.Italy;
                case "FR":
                    return EnmCrossBorderCummuterOrigin.France;
                case "AT":
                    return EnmCrossBorderCummuterOrigin.Austria;
                case "LI":
                    return EnmCrossBorderCummuterOrigin.Liechtenstein;
                // Unknown or empty codes give None instead of failing, so a typo is silently read
                // as no cross-border origin.
                default:
                    return EnmCrossBorderCummuterOrigin.NotDefined;
            }
        }
        #endregion
    }
}
