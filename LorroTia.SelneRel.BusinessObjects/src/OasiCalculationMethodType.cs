using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// How the OASI benefit calculator finds the relevant income
  /// (codes eink, IK, max, min of the migrated Tax1 data).
  /// </summary>
  [Serializable]
  public enum OasiCalculationMethodType
  {
    AverageIncome    = 0,
    IndividualIncome = 1,
    MaximalIncome    = 2,
    MinimalIncome    = 3
  }
}
