/*
 * Maps real-estate partnership types to display text; only the two marriage variants have their
 * own resources, while Single, Registered, Concubinage and Separated reuse the PartnershipType
 * texts, so editing those resources changes both lists.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class RealEstatePartnershipTypeLocalizer : EnumLocalizer<RealEstatePartnershipType>
  {
    protected override string GetLocalizedEnumString(RealEstatePartnershipType value)
    {
      switch (value)
      {
        case RealEstatePartnershipType.Single:
          return Resources.PartnershipTypeEnumSingle;
        case RealEstatePartnershipType.Marriage:
          return Resources.RealEstatePartnershipTypeEnumMarriage;
        case RealEstatePartnershipType.MarriageSeparate:
          return Resources.RealEstatePartnershipTypeEnumMarriageSeparate;
        case RealEstatePartnershipType.Registered:
          return Resources.PartnershipTypeEnumRegistered;
        case RealEstatePartnershipType.Concubinage:
          return Resources.PartnershipTypeEnumConcubinage;
        case RealEstatePartnershipType.Separated:
          return Resources.PartnershipTypeEnumSeparated;
        // Unlisted values return null.
        default:
          return null;
      }
    }
  }
}
