using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Settings
{
  /// <summary>
  /// How long a gap after death is projected.
  /// </summary>
  [Serializable]
  public enum GapCalculationTypeDeath
  {
    None                      = 0,
    UntilCertainAgeOfSpouse   = 1,
    UntilEndOfChildrenPension = 2,
    UntilRetirementOfSpouse   = 3
  }
}
