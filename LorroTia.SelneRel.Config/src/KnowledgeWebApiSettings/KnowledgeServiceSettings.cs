using System;
using System.Configuration;

namespace LorroTia.SelneRel.Config.KnowledgeWebApiSettings
{
  /// <summary>
  /// Exposes the address and credentials of the knowledge web API from the settings.
  /// </summary>
  public class KnowledgeServiceSettings : SettingsWrapperBase
  {
    /// <summary>
    /// ExecutionAndPublication builds the wrapper only once, even when threads race on first
    /// access.
    /// </summary>
    private static readonly Lazy<KnowledgeServiceSettings> LazyInstance = new Lazy<KnowledgeServiceSettings>(
      () => new KnowledgeServiceSettings(),
      System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Private, so Instance is the only way to get the wrapper.
    /// </summary>
    private KnowledgeServiceSettings()
    {
    }

    public static KnowledgeServiceSettings Instance => LazyInstance.Value;

    public string KnowledgeApiBaseUrl => LorroTia.SelneRel.Config.Properties.Settings.Default.KnowledgeApiBaseUrl;

    public string KnowledgeApiUsername => LorroTia.SelneRel.Config.Properties.Settings.Default.KnowledgeApiUsername;

    public string KnowledgeApiPassword => LorroTia.SelneRel.Config.Properties.Settings.Default.KnowledgeApiPassword;

    protected override ApplicationSettingsBase Settings => LorroTia.SelneRel.Config.Properties.Settings.Default;

    /// <summary>
    /// Bound to the user-scoped UpgradeRequired, whose default is True until it is set to false.
    /// </summary>
    protected override bool UpgradeRequired
    {
      get { return LorroTia.SelneRel.Config.Properties.Settings.Default.UpgradeRequired; }
      set { LorroTia.SelneRel.Config.Properties.Settings.Default.UpgradeRequired = value; }
    }
  }
}
