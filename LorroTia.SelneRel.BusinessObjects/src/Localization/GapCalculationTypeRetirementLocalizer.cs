/*
 * Maps the four GapCalculationTypeRetirement members one to one onto their own resource strings
 * through the override of the EnumLocalizer method.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class GapCalculationTypeRetirementLocalizer : EnumLocalizer<GapCalculationTypeRetirement>
  {
    protected override string GetLocalizedEnumString(GapCalculationTypeRetirement value)
    {
      switch (value)
      {
        case GapCalculationTypeRetirement.None:
          return Resources.GapCalculationTypeRetirementNone;
        case GapCalculationTypeRetirement.AfterRetirement:
          return Resources.GapCalculationTypeRetirementAfterRetirement;
        case GapCalculationTypeRetirement.UntilCertainAge:
          return Resources.GapCalculationTypeRetirementUntilCertainAge;
        case GapCalculationTypeRetirement.UntilCertainAgeOfSpouse:
          return Resources.GapCalculationTypeRetirementUntilCertainAgeOfSpouse;        
        // Anything else, such as an integer cast to the enum or a member added later, returns null
        // rather than text.
        default:
          return null;
      }
    }
  }
}
