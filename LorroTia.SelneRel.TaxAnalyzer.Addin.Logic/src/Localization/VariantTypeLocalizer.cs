/*
 * Maps each VariantType value to its localized display text from Resources.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;
using P = LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties.Resources;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Localization
{
    public class VariantTypeLocalizer : EnumLocalizer<VariantType>
    {
        protected override string GetLocalizedEnumString(VariantType value)
        {
            switch (value)
            {
                case VariantType.IncomeAsset:
                    return P.VariantTypeIncomeAsset;
                case VariantType.InheritanceGift:
                    return P.VariantTypeInheritanceGift;
                case VariantType.Migration:
                    return P.VariantTypeMigration;
                case VariantType.ProfitCapital:
                    return P.VariantTypeProfitCapital;
                case VariantType.ProvidenceCapital:
                    return P.VariantTypeProvidenceCapital;
                case VariantType.RealestateGain:
                    return P.VariantTypeRealestateGain;
                default:
                    // Unlike LanguageTypeLocalizer, an unhandled value yields null instead of an
                    // exception. Callers get no text for a new VariantType member until a case is
                    // added here.
                    return null;
            }
        }
    }
}
