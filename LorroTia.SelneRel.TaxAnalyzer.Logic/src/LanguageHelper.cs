using System.Globalization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    /// <summary>
    /// Helper class to convert between two different languages
    /// Like Excel-codes or tax-cultureinfos.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// Converts the tax culture to the excel language-code.
        /// </summary>
        /// <param name="taxCulture">The tax culture.</param>
        /// <returns>string representation of the excel-code</returns>
        public static string ConvertTaxCultureToExcelCode(CultureInfo taxCulture)
        {
            // All language mapping goes through the LanguageConverter singleton, so both
            // directions stay consistent.
            return LanguageConverter.Instance.Convert(taxCulture);
        }

        /// <summary>
        /// Converts the excel language-code to the tax cultureinfo.
        /// </summary>
        /// <param name="languageCode">The language code.</param>
        /// <returns>Returns the Culture</returns>
        public static CultureInfo ConvertExcelCodeToExcelCulture(string languageCode)
        {
            // Despite the name, this returns the tax culture that matches the spreadsheet language
            // code, as the summary states.
            return LanguageConverter.Instance.Convert(languageCode);
        }
    }
}
