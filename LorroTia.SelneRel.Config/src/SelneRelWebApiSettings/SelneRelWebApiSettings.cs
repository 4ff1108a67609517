/*
 * Provides one lazily created instance that reads the tax API settings from the application
 * settings store. The username and password are stored encrypted and are decrypted with the
 * class's own key and IV on every read. The base URL is returned as stored. The base class
 * receives the settings object and the upgrade flag through the two overrides.
 */
using System;
using System.Configuration;
using LorroTia.EvriVia.Utilities.Cryptography;
using LorroTia.SelneRel.Config.Properties;

namespace LorroTia.SelneRel.Config.SelneRelWebApiSettings
{
  public class SelneRelWebApiSettings : SettingsWrapperBase
  {
    #region Constants

    /// <summary>
    /// Key and IV are passed together to SymmetricEncryptionHelper.Decrypt by both credential
    /// properties.
    /// </summary>
    private const string AES_KEY = "<AES_KEY_PLACEHOLDER>";
    private const string AES_IV = "<AES_IV_PLACEHOLDER>";

    #endregion

    #region Constructors and Destructors

    private SelneRelWebApiSettings()
    {
    }

    #endregion

    #region Fields

    private static readonly Lazy<SelneRelWebApiSettings> LazyInstance = new Lazy<SelneRelWebApiSettings>(
      () => { return new SelneRelWebApiSettings(); },
      System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    #endregion
    #region Properties

    public static SelneRelWebApiSettings Instance => LazyInstance.Value;

    /// <summary>
    /// Nothing is cached: the stored value is decrypted again on each access.
    /// </summary>
    public string TaxApiUsername => SymmetricEncryptionHelper.Decrypt(LorroTia.SelneRel.Config.Properties.Settings.Default.TaxApiUsername, AES_KEY, AES_IV);

    public string TaxApiPassword => SymmetricEncryptionHelper.Decrypt(LorroTia.SelneRel.Config.Properties.Settings.Default.TaxApiPassword, AES_KEY, AES_IV);

    public string TaxApiBaseUrl => LorroTia.SelneRel.Config.Properties.Settings.Default.TaxApiBaseUrl;

    protected override ApplicationSettingsBase Settings => LorroTia.SelneRel.Config.Properties.Settings.Default;

    protected override bool UpgradeRequired
    {
      get { return LorroTia.SelneRel.Config.Properties.Settings.Default.UpgradeRequired; }
      set { LorroTia.SelneRel.Config.Properties.Settings.Default.UpgradeRequired = value; }
    }

    #endregion
  }
}
