using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  /// <summary>
  /// Display text for PartnershipType. RealEstatePartnershipTypeLocalizer reuses several of these
  /// resource strings.
  /// </summary>
  public class PartnershipTypeLocalizer : EnumLocalizer<PartnershipType>
  {
    protected override string GetLocalizedEnumString(PartnershipType value)
    {
      switch (value)
      {
        case PartnershipType.Single:
          return Resources.PartnershipTypeEnumSingle;
        case PartnershipType.Marriage:
          return Resources.PartnershipTypeEnumMarriage;
        case PartnershipType.Registered:
          return Resources.PartnershipTypeEnumRegistered;
        case PartnershipType.Concubinage:
          return Resources.PartnershipTypeEnumConcubinage;
        case PartnershipType.Separated:
          return Resources.PartnershipTypeEnumSeparated;
        // Values without a case give null.
        default:
          return null;
      }
    }
  }
}
