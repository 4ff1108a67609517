/*
 * Maps the three transfer-tax tariff choices to text: FullTax shows TariffTypeEnumNormal and
 * ReducedTax shows TariffTypeEnumReduced, the same texts TariffTypeLocalizer uses, while NoTax has
 * its own.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class RealestateSaleTransferTaxTariffTypeLocalizer : EnumLocalizer<RealestateSaleTransferTaxTariffType>
  {
    protected override string GetLocalizedEnumString(RealestateSaleTransferTaxTariffType value)
    {
      switch (value)
      {
        case RealestateSaleTransferTaxTariffType.FullTax:
          return Resources.TariffTypeEnumNormal;
        case RealestateSaleTransferTaxTariffType.NoTax:
          return Resources.TariffTypeEnumNoTax;
        case RealestateSaleTransferTaxTariffType.ReducedTax:
          return Resources.TariffTypeEnumReduced;
        // Other values give null.
        default:
          return null;
      }
    }
  }
}
