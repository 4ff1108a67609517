using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Kind of a providence capital payment.
  /// </summary>
  [Serializable]
  public enum ProvidenceCapitalType
  {
    Retirement = 0
  }
}
