/*
 * Maps each of the four GapCalculationTypeDeath members to its own resource string through the
 * override of the EnumLocalizer method.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class GapCalculationTypeDeathLocalizer : EnumLocalizer<GapCalculationTypeDeath>
  {
    protected override string GetLocalizedEnumString(GapCalculationTypeDeath value)
    {
      switch (value)
      {
        case GapCalculationTypeDeath.None:
          return Resources.GapCalculationTypeDeathNone;
        case GapCalculationTypeDeath.UntilCertainAgeOfSpouse:
          return Resources.GapCalculationTypeDeathUntilCertainAgeOfSpouse;
        case GapCalculationTypeDeath.UntilEndOfChildrenPension:
          return Resources.GapCalculationTypeDeathUntilEndOfChildrenPension;
        case GapCalculationTypeDeath.UntilRetirementOfSpouse:
          return Resources.GapCalculationTypeDeathUntilRetirementOfSpouse;
        // Any other value, such as an integer cast to the enum, yields null instead of text, so a
        // new member needs a case here.
        default:
          return null;
      }
    }
  }
}
