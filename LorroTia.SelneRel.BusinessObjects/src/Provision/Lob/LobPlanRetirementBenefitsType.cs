using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
  /// <summary>
  /// Which of a plan's three retirement-benefit snapshots a row holds.
  /// Migration 168 stored regular retirement as 1 and the specific age as 3; migration 174 moved both
  /// down by one.
  /// </summary>
  [Serializable]
  public enum LobPlanRetirementBenefitsType
  {
    RegularRetirement      = 0,
    FirstDesiredRetirement = 1,
    FinalDesiredRetirement = 2
  }
}
