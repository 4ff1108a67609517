using System;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
  /// <summary>
  /// Provider kind of a third-pillar product.
  /// </summary>
  [Serializable]
  public enum ThirdPillarProductType
  {
    Bank          = 0,
    LifeInsurance = 1
  }
}
