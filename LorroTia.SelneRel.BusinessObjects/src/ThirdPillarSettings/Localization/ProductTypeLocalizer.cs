/*
 * Maps each ThirdPillarProductType value to its display text from the project resources by
 * overriding the EnumLocalizer base lookup.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings.Localization
{
    public class ProductTypeLocalizer:EnumLocalizer<ThirdPillarProductType>
    {
        protected override string GetLocalizedEnumString(ThirdPillarProductType value)
        {
            // Bank and LifeInsurance have resource texts; any other value yields null, so the
            // caller receives no text for it.
            switch (value)
            {
                case ThirdPillarProductType.Bank:
                    return Resources.ProductTypeBank;
                case ThirdPillarProductType.LifeInsurance:
                    return Resources.ProductTypeLifeInsurance;
                default:
                    return null;
            }
        }
    }
}
