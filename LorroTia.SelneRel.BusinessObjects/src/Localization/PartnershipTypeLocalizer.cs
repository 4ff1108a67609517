/*
 * Maps the nine PartnershipType members to their resource strings;
 * RealEstatePartnershipTypeLocalizer reuses several of the same resources for its matching
 * members.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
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
        case PartnershipType.Child:
          return Resources.PartnershipTypeEnumChild;
        case PartnershipType.Widowed:
          return Resources.PartnershipTypeEnumWidowed;
        case PartnershipType.SingleParent:
          return Resources.PartnershipTypeEnumSingleParent;
        case PartnershipType.SpousesBelow45Above50:
          return Resources.PartnershipTypeEnumSpousesBelow45Above50;
        // Any unlisted value returns null, so a caller showing this text gets no label for it.
        default:
          return null;
      }
    }
  }
}
