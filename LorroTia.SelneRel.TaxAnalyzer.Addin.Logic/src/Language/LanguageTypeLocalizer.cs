/*
 * Supplies the display text for each LanguageType value. The text comes from the Resources
 * properties, which read strings for Resources.Culture, or for the current UI culture when that is
 * null.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language;
using P = LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties.Resources;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language
{
    public class LanguageTypeLocalizer : EnumLocalizer<LanguageType>
    {
        protected override string GetLocalizedEnumString(LanguageType value)
        {
            switch (value)
            {
                case LanguageType.English:
                    return P.LanguageEnumEnglish;
                case LanguageType.German:
                    return P.LanguageEnumGerman;
                case LanguageType.French:
                    return P.LanguageEnumFrench;
                case LanguageType.Italian:
                    return P.LanguageEnumItalian;
                default:
                    // Any value outside the four handled languages throws, including an undefined
                    // value cast from an integer. Adding a LanguageType member therefore needs a
                    // case here.
                    throw new System.NotImplementedException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Language '{0}' is unknown.", value));
            }
        }
    }
}
