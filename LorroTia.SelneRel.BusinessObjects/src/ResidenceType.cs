using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Whether the family rents or owns its home.
  /// </summary>
  [Serializable]
  public enum ResidenceType
  {
    Tenant = 0,
    Owner  = 1
  }
}
