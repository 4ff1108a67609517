using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Value the life annuity / withdrawal plan
  /// calculator solves for; the numbers are the codes of the migrated Tax1 data.
  /// </summary>
  [Serializable]
  public enum LifeAnnuityWithdrawalPlanCalculationTargetType
  {
    CapitalActualValue     = 0,
    CapitalYield           = 1,
    LifeAnnuityValue       = 2,
    WithdrawalPlanDuration = 3,
    WithdrawalPlanYield    = 4,
    WithdrawalPlanValue    = 5
  }
}
