using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Assets
{
  /// <summary>
  /// Events on which an asset is liquidated; any combination.
  /// </summary>
  [Serializable]
  [Flags]
  public enum LiquidationType
  {
    None                   = 0,
    WithIllness            = 1,
    WithAccidentDisability = 2,
    WithDeath              = 4,
    WithAccidentDeath      = 8
  }
}
