/*
 * Maps the two listed BusinessType members, SoleProprietorship and CollectiveCompany, to Resources
 * strings for the EnumLocalizer base, returning null for any other value.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization {
    public class BusinessTypeLocalizer : EnumLocalizer<BusinessType> {

        protected override string GetLocalizedEnumString(BusinessType value) {
            switch (value) {
                case BusinessType.SoleProprietorship:
                    return Resources.BusinessTypeSoleProprietorship;
                case BusinessType.CollectiveCompany:
                    return Resources.BusinessTypeCollectiveCompany;
                default:
                    return null;
            }
        }
    }
}
