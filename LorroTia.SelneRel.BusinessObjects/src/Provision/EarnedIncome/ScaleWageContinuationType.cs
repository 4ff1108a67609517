using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome
{
  /// <summary>
  /// Court scale for the continued payment of wages during illness.
  /// </summary>
  [Serializable]
  public enum ScaleWageContinuationType
  {
    NoContinuation     = 0,
    ContinuationZurich = 1,
    ContinuationBern   = 2,
    ContinuationBasel  = 3
  }
}
