using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Tariff of the real-estate transfer tax.
  /// </summary>
  [Serializable]
  public enum RealestateSaleTransferTaxTariffType
  {
    FullTax    = 0,
    NoTax      = 1,
    ReducedTax = 2
  }
}
