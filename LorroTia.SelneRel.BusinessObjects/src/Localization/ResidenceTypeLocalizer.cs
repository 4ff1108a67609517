/*
 * Gives display text for Tenant and Owner; any other ResidenceType value returns null.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class ResidenceTypeLocalizer : EnumLocalizer<ResidenceType>
  {
    protected override string GetLocalizedEnumString(ResidenceType value)
    {
      switch (value)
      {
        case ResidenceType.Tenant:
          return Resources.ResidenceTypeTenant;
        case ResidenceType.Owner:
          return Resources.ResidenceTypeOwner;
        default:
          return null;
      }
    }
  }
}
