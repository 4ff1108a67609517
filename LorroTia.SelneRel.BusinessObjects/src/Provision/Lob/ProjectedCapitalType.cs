using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
  /// <summary>
  /// Whether a projected retirement capital includes interest.
  /// </summary>
  [Serializable]
  public enum ProjectedCapitalType
  {
    WithInterests    = 0,
    WithoutInterests = 1
  }
}
