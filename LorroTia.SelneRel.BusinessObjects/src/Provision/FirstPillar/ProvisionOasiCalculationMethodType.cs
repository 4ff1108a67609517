using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar
{
  /// <summary>
  /// OASI calculation method of a provision. Migration 151 set
  /// 0 for average, 1 for minimal, 2 for maximal income and 3 for the individual account.
  /// </summary>
  [Serializable]
  public enum ProvisionOasiCalculationMethodType
  {
    AverageIncome     = 0,
    MinimalIncome     = 1,
    MaximalIncome     = 2,
    IndividualAccount = 3,
    None              = 4,
    Automatic         = 5
  }
}
