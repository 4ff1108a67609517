/*
 * Maps who pays the real-estate transfer tax to display text; Default shows the resource for both
 * parties, and Buyer and Seller show their own.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class RealestateTransferTaxPayerTypeLocalizer : EnumLocalizer<RealestateTransferTaxPayerType>
  {
    protected override string GetLocalizedEnumString(RealestateTransferTaxPayerType value)
    {
      switch (value)
      {
        case RealestateTransferTaxPayerType.Default:
          return Resources.RealestateTransferTaxPayerTypeEnumBoth;
        case RealestateTransferTaxPayerType.Buyer:
          return Resources.RealestateTransferTaxPayerTypeEnumBuyer;
        case RealestateTransferTaxPayerType.Seller:
          return Resources.RealestateTransferTaxPayerTypeEnumSeller;
        // Any other value yields null.
        default:
          return null;
      }
    }
  }
}
