namespace LorroTia.SelneRel.Config.ThirdPillarSettings
{
  /// <summary>
  /// The sections of the third-pillar options that SettingsHelper saves.
  /// </summary>
  public enum SettingsType
  {
    BankAndInsurance,
    HouseAndLive,
    Products,
    InternalProducts
  }
}
