/*
 * Maps the five GapCalculationTypeDisability members one to one onto their own resource strings
 * through the override of the EnumLocalizer method.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class GapCalculationTypeDisabilityLocalizer : EnumLocalizer<GapCalculationTypeDisability>
  {
    protected override string GetLocalizedEnumString(GapCalculationTypeDisability value)
    {
      switch (value)
      {
        case GapCalculationTypeDisability.None:
          return Resources.GapCalculationTypeDisabilityNone;
        case GapCalculationTypeDisability.UntilRetirement:
          return Resources.GapCalculationTypeDisabilityUntilRetirement;
        case GapCalculationTypeDisability.UntilCertainAge:
          return Resources.GapCalculationTypeDisabilityUntilCertainAge;
        case GapCalculationTypeDisability.UntilEndOfChildrenPension:
          return Resources.GapCalculationTypeDisabilityUntilEndOfChildrenPension;
        case GapCalculationTypeDisability.UntilRetirementOfSpouse:
          return Resources.GapCalculationTypeDisabilityUntilRetirementOfSpouse;        
        // Values without a case, including members added later or integers cast to the enum,
        // return null rather than text.
        default:
          return null;
      }
    }
  }
}
