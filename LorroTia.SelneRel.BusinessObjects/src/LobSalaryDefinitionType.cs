using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Insured salary of a LOB calculator plan; the numbers are the codes
  /// of the migrated Tax1 data.
  /// </summary>
  [Serializable]
  public enum LobSalaryDefinitionType
  {
    CorrespondigLob                       = 0,
    WithoutCoordinationOffset             = 1,
    WithoutLimitWithCoordinationOffset    = 2,
    WithoutLimitWithoutCoordinationOffset = 3,
    LimitUvgWithCoordinationOffset        = 4,
    IndividualLimit                       = 5
  }
}
