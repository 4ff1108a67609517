using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
  /// <summary>
  /// Base of a plan's disability and survivors' benefits.
  /// </summary>
  [Serializable]
  public enum RiskBenefitBaseType
  {
    Salary            = 0,
    RetirementCapital = 1
  }
}
