/*
 * Maps the seven RealEstateType members to display resources; several resource names differ from
 * the member names, such as Business showing RealestateTypeBusinessProperty, so search by resource
 * key when changing the wording.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class RealestateTypeLocalizer : EnumLocalizer<RealEstateType>
  {
    protected override string GetLocalizedEnumString(RealEstateType value)
    {
      switch (value)
      {
        case RealEstateType.Appartment:
          return Resources.RealestateTypeAppartment;
        case RealEstateType.ApartmentBuilding:
          return Resources.RealestateTypeAppartmentBuilding;
        case RealEstateType.Business:
          return Resources.RealestateTypeBusinessProperty;
        case RealEstateType.FamilyHome:
          return Resources.RealestateTypeFamilyHome;
        case RealEstateType.Misc:
          return Resources.RealestateTypeMisc;
        case RealEstateType.Usufructuary:
          return Resources.RealestateTypeUsufructuary;
        case RealEstateType.AgriculturalBuilding:
          return Resources.RealestateTypeAgriculturalBuilding;
        // Values without a case return null.
        default:
          return null;
      }
    }
  }
}
