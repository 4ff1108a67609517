using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Base of the risk benefits of a LOB calculator plan; the numbers are the
  /// codes of the migrated Tax1 data.
  /// </summary>
  [Serializable]
  public enum LobRiskBaseType
  {
    PartOfAgeCapital    = 0,
    PartOfInsuredSalary = 1
  }
}
