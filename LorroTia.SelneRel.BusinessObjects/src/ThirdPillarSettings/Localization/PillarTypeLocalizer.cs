/*
 * Maps each ThirdPillarType value to its display text from the project resources by overriding the
 * EnumLocalizer base lookup.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings.Localization
{
    public class PillarTypeLocalizer:EnumLocalizer<ThirdPillarType>
    {
        protected override string GetLocalizedEnumString(ThirdPillarType value)
        {
            // ThirdPillarA and ThirdPillarB get resource strings; any other value, including a
            // number cast to the enum that names no member, returns null.
            switch (value)
            {
                case ThirdPillarType.ThirdPillarA:
                    return Resources.PillarTypeThirdPillarA;
                case ThirdPillarType.ThirdPillarB:
                    return Resources.PillarTypeThirdPillarB;
                default:
                    return null;
            }
        }
    }
}
