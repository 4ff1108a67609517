using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Income tax tariff of a domicile or taxpayer; I is the normal tariff.
  /// </summary>
  [Serializable]
  public enum TariffType
  {
    I       = 0,
    Reduced = 1
  }
}
