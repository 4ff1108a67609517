using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Settings
{
  /// <summary>
  /// How long a retirement gap is projected. Migration 145 gave
  /// every existing setting 0 with no age.
  /// </summary>
  [Serializable]
  public enum GapCalculationTypeRetirement
  {
    None                    = 0,
    AfterRetirement         = 1,
    UntilCertainAge         = 2,
    UntilCertainAgeOfSpouse = 3
  }
}
