using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  /// <summary>
  /// TariffType.I is shown with the "normal" tariff text.
  /// </summary>
  public class TariffTypeLocalizer : EnumLocalizer<TariffType>
  {
    protected override string GetLocalizedEnumString(TariffType value)
    {
      switch (value)
      {
        case TariffType.I:
          return Resources.TariffTypeEnumNormal;
        case TariffType.Reduced:
          return Resources.TariffTypeEnumReduced;
        // Unknown values give null.
        default:
          return null;
      }
    }
  }
}
