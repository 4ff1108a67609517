using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Who pays the real-estate transfer tax. Migration 114 gave every
  /// existing sale variant 0, the default in which buyer and seller share the tax.
  /// </summary>
  [Serializable]
  public enum RealestateTransferTaxPayerType
  {
    Default = 0,
    Buyer   = 1,
    Seller  = 2
  }
}
