/*
 * Maps each DenominationType value to display text from the project resources. The resource names
 * use a Confession prefix, so a new member needs both a case here and a matching ConfessionEnum
 * resource entry.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
    public class DenominationTypeLocalizer : EnumLocalizer<DenominationType>
    {
        protected override string GetLocalizedEnumString(DenominationType value)
        {
            switch (value)
            {
                case DenominationType.ChristianCatholic:
                    return Resources.ConfessionEnumChristiancatholic;
                case DenominationType.Evangelical:
                    return Resources.ConfessionEnumEvangelical;
                case DenominationType.Other:
                    return Resources.ConfessionEnumOther;
                case DenominationType.RomanCatholic:
                    return Resources.ConfessionEnumRomanCatholic;
                case DenominationType.Jewish:
                    return Resources.ConfessionEnumJewish;
            }
            // Any value without a case, including undefined numeric values, returns null instead
            // of throwing.
            return null;
        }
    }
}
