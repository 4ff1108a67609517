using System;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
  /// <summary>
  /// Pillar 3a (tied) or 3b (free) of a third-pillar product.
  /// </summary>
  [Serializable]
  public enum ThirdPillarType
  {
    ThirdPillarA = 0,
    ThirdPillarB = 1
  }
}
