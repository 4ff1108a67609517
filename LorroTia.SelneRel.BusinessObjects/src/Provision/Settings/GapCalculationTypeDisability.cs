using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Settings
{
  /// <summary>
  /// How long a disability gap is projected.
  /// </summary>
  [Serializable]
  public enum GapCalculationTypeDisability
  {
    None                      = 0,
    UntilRetirement           = 1,
    UntilCertainAge           = 2,
    UntilEndOfChildrenPension = 3,
    UntilRetirementOfSpouse   = 4
  }
}
