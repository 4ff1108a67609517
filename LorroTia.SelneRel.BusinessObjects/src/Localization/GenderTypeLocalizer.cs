/*
 * Gives the resource text for Male and Female; any other GenderType value, such as one cast from
 * an unlisted integer, yields null.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class GenderTypeLocalizer : EnumLocalizer<GenderType>
  {
    protected override string GetLocalizedEnumString(GenderType value)
    {
      switch (value)
      {
        case GenderType.Male:
          return Resources.GenderTypeMale;
        case GenderType.Female:
          return Resources.GenderTypeFemale;
        default:
          return null;
      }
    }
  }
}
