using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
  /// <summary>
  /// Kind of a LOB (occupational pension) plan.
  /// </summary>
  [Serializable]
  public enum LobPlanType
  {
    Mandatory     = 0,
    Supplementary = 1,
    Enclosing     = 2,
    IntermediatePlan = 3,
    PreviousYears = 4
  }
}
