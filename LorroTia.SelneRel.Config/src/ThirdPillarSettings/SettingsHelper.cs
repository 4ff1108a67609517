/*
 * Builds the third-pillar options the application works with by merging the user's stored
 * overrides, the shared customer settings and the defaults in the options XML, and writes
 * per-section overrides back when a section is saved. The constructor loads the stored overrides.
 * The Options property builds the merged object on first access and takes snapshots of it. The
 * section properties, the Apply methods and SaveData all read and write that same merged object. A
 * locked shared section replaces the user's value, and an unlocked one only fills a gap. Saving
 * compares a section with the shared value, or with the snapshot, to decide whether an override is
 * stored, removed or left alone.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.Properties;

namespace LorroTia.SelneRel.Config.ThirdPillarSettings
{
  /// <summary>
  /// Builds one Options object from stored user settings, shared settings and XML defaults. It
  /// keeps a stored override for a section only when it differs from the shared value, or from the
  /// value at load time if there is no shared value and no override is stored yet.
  /// </summary>
  public class SettingsHelper : SettingsWrapperBase
  {
    #region Static Fields

    private static readonly ILogger Logger = LogManager.GetLogger(typeof(SettingsHelper));

    private static readonly Lazy<SettingsHelper> LazyInstance = new Lazy<SettingsHelper>(
      () => { return new SettingsHelper(); },
      System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    #endregion

    #region Constants

    /// <summary>
    /// Keys of the shared lock flags; each one pairs with one of the section keys below.
    /// </summary>
    private const string IS_SHARED_SETTING_BANK_AND_INSURANCE_LOCKED = "IsSharedSettingBankAndInsuranceLocked";
    private const string IS_SHARED_SETTING_PRODUCTS_LOCKED = "IsSharedSettingsProductsLocked";
    private const string IS_SHARED_SETTING_HOUSE_AND_LIVE_LOCKED = "IsSharedSettingHouseAndLiveLocked";
    /// <summary>
    /// Keys of the shared sections, used both to read a section and to test whether it exists.
    /// </summary>
    private const string HOUSE_AND_LIVE = "HouseAndLive";
    private const string BANK_AND_INSURANCE = "BankAndInsurance";
    private const string PRODUCTS = "Products";

    #endregion

    #region Fields

    /// <summary>
    /// Copies of each section taken right after the first merge. Saving compares against them when
    /// no shared section exists, and they are not refreshed after a save.
    /// </summary>
    private HouseAndLive snapshotHouseAndLive;
    private BankAndInsurance snapshotBankAndInsurance;
    private Collection<ThirdPillarProduct> snapshotProducts;

    /// <summary>
    /// The merged result handed to callers. It is built once and then edited in place by the
    /// section setters and the Apply methods.
    /// </summary>
    private Options mergedOptions;
    /// <summary>
    /// The user's stored overrides, or null when none are stored or they could not be read. A null
    /// section here means that section has no override. SaveUserSettingsOptions writes this object
    /// back.
    /// </summary>
    private Options loadedCustomerUserSettingsOptions;
    private readonly object optionsLock = new object();

    #endregion

    #region Properties

    protected override ApplicationSettingsBase Settings => LorroTia.SelneRel.Config.Properties.Settings.Default;

    protected override bool UpgradeRequired
    {
      get { return LorroTia.SelneRel.Config.Properties.Settings.Default.UpgradeRequired; }
      set { LorroTia.SelneRel.Config.Properties.Settings.Default.UpgradeRequired = value; }
    }

    /// <summary>
    /// ExecutionAndPublication makes concurrent first calls share one instance, and the constructor
    /// runs once.
    /// </summary>
    public static SettingsHelper Instance => LazyInstance.Value;

    public Options Options
    {
      get
      {
        // Builds the merged options and their snapshots exactly once. The property reads below
        // call this getter again inside the lock. The lock is reentrant and mergedOptions is
        // already set, so this does not recurse.
        lock (this.optionsLock)
        {
          if (this.mergedOptions == null)
          {
            this.mergedOptions = this.LoadOptionsData();

            // The clones and the serialize round trip give copies apart from the live sections, so
            // later edits to the merged object show up as differences at save time.
            this.snapshotHouseAndLive = this.HouseAndLive.Clone();
            this.snapshotBankAndInsurance = this.BankAndInsurance.Clone();

            string serializedProducts = Serializer.Serialize(this.Products);
            this.snapshotProducts = Serializer.Deserialize<Collection<ThirdPillarProduct>>(serializedProducts);
          }
        }

        return this.mergedOptions;
      }
    }

    /// <summary>
    /// Each section property reads through Options, so the first access to any of them triggers the
    /// full merge.
    /// </summary>
    public HouseAndLive HouseAndLive
    {
      get { return this.Options.HouseAndLive; }
      private set { this.Options.HouseAndLive = value; }
    }

    public BankAndInsurance BankAndInsurance
    {
      get { return this.Options.BankAndInsurance; }
      private set { this.Options.BankAndInsurance = value; }
    }

    public Collection<ThirdPillarProduct> Products
    {
      get { return this.Options.Products; }
      private set { this.Options.Products = value; }
    }

    /// <summary>
    /// Editable when no shared Products setting can be read; otherwise editable unless the shared
    /// lock flag reads true. The other two ViewEnabled properties follow the same rule for their
    /// own sections.
    /// </summary>
    public bool IsProductViewEnabled
    {
      get
      {
        ThirdPillarProductsDataContainer x;
        if (!CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PRODUCTS, out x))
        {
          return true;
        }

        bool value;
        CustomerSettingsManager.SharedSetting.TryGetSetting(IS_SHARED_SETTING_PRODUCTS_LOCKED, out value);
        return !value;
      }
    }

    public bool IsHouseAndLiveViewEnabled
    {
      get
      {
        HouseAndLive x;
        if (!CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(HOUSE_AND_LIVE, out x))
        {
          return true;
        }

        bool value;
        CustomerSettingsManager.SharedSetting.TryGetSetting(IS_SHARED_SETTING_HOUSE_AND_LIVE_LOCKED, out value);
        return !value;
      }
    }

    public bool IsBankAndInsuranceViewEnabled
    {
      get
      {
        BankAndInsurance x;
        if (!CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(BANK_AND_INSURANCE, out x))
        {
          return true;
        }

        bool value;
        CustomerSettingsManager.SharedSetting.TryGetSetting(IS_SHARED_SETTING_BANK_AND_INSURANCE_LOCKED, out value);
        return !value;
      }
    }

    /// <summary>
    /// Depends only on whether a shared Products entry exists, locked or not. The view flags above
    /// instead need the section to be readable and also check the lock.
    /// </summary>
    public bool IsApplySharedSettingsButtonForProductsVisible
    {
      get
      {
        return CustomerSettingsManager.SharedSetting.HasSetting(PRODUCTS);
      }
    }

    public bool IsApplySharedSettingsButtonForBankAndInsuranceVisible
    {
      get
      {
        return CustomerSettingsManager.SharedSetting.HasSetting(BANK_AND_INSURANCE);
      }
    }

    public bool IsApplySharedSettingsButtonForHouseAndLiveVisible
    {
      get
      {
        return CustomerSettingsManager.SharedSetting.HasSetting(HOUSE_AND_LIVE);
      }
    }
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Only the stored overrides are loaded here. Merging with shared and default values, including
    /// any warning box, waits until Options is first read.
    /// </summary>
    private SettingsHelper()
    {
      this.LoadUserSettingsOptions();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Dispatches to the save for one section; any other SettingsType value is ignored and nothing
    /// is written.
    /// </summary>
    public void SaveData(SettingsType type)
    {
      switch (type)
      {
        case SettingsType.BankAndInsurance:
          this.SaveBankAndInsurance();
          break;
        case SettingsType.HouseAndLive:
          this.SaveHouseAndLive();
          break;
        case SettingsType.Products:
          this.SaveProducts();
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Discards the user's Products override in memory and, if a shared Products setting can be
    /// read, puts its products into the merged options; with no shared setting the current products
    /// stay. The cleared override reaches storage only on the next SaveUserSettingsOptions call,
    /// for example through SaveData.
    /// </summary>
    public void ApplySharedSettingsProducts()
    {
      if (this.loadedCustomerUserSettingsOptions != null)
      {
        this.loadedCustomerUserSettingsOptions.Products = null;
      }

      ThirdPillarProductsDataContainer sharedProductsDataContainer;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PRODUCTS, out sharedProductsDataContainer))
      {
        this.Products = sharedProductsDataContainer.Products;
      }
    }

    /// <summary>
    /// Same pattern as ApplySharedSettingsProducts, for the BankAndInsurance section.
    /// </summary>
    public void ApplySharedSettingsBankAndInsurance()
    {
      if (this.loadedCustomerUserSettingsOptions != null)
      {
        this.loadedCustomerUserSettingsOptions.BankAndInsurance = null;
      }

      BankAndInsurance sharedBankAndInsurance;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(BANK_AND_INSURANCE, out sharedBankAndInsurance))
      {
        this.BankAndInsurance = sharedBankAndInsurance;
      }
    }

    public void ApplySharedSettingsHouseAndLive()
    {
      if (this.loadedCustomerUserSettingsOptions != null)
      {
        this.loadedCustomerUserSettingsOptions.HouseAndLive = null;
      }

      HouseAndLive sharedHouseAndLive;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(HOUSE_AND_LIVE, out sharedHouseAndLive))
      {
        this.HouseAndLive = sharedHouseAndLive;
      }
    }

    /// <summary>
    /// Writes the whole override object, all three sections, into the single ProductsOptions
    /// setting and saves the store. Every caller first makes sure the override object is not null.
    /// </summary>
    private void SaveUserSettingsOptions()
    {
      LorroTia.SelneRel.Config.Properties.Settings.Default.ProductsOptions = Serializer.Serialize(this.loadedCustomerUserSettingsOptions);

      LorroTia.SelneRel.Config.Properties.Settings.Default.Save();
    }

    /// <summary>
    /// A blank setting leaves the overrides null. A value that fails to deserialize is logged and
    /// also leaves them null, so the user then starts from shared and default values.
    /// </summary>
    private void LoadUserSettingsOptions()
    {
      if (string.IsNullOrWhiteSpace(LorroTia.SelneRel.Config.Properties.Settings.Default.ProductsOptions))
      {
        return;
      }

      try
      {
        this.loadedCustomerUserSettingsOptions =
          Serializer.Deserialize<Options>(LorroTia.SelneRel.Config.Properties.Settings.Default.ProductsOptions);
      }
      catch (Exception e)
      {
        Logger.Error(e.ToString());
      }
    }

    /// <summary>
    /// Builds a fresh Options in four stages: a copy of the stored overrides, then the shared
    /// sections, then the XML defaults, then empty objects for anything still missing.
    /// </summary>
    private Options LoadOptionsData()
    {
      Options loadedOptions = null;

      if (this.loadedCustomerUserSettingsOptions != null)
      {
        // The serialize round trip makes a separate copy, so edits to the merged options do not
        // change the stored overrides until a save copies them over.
        loadedOptions = Serializer.Deserialize<Options>(Serializer.Serialize(this.loadedCustomerUserSettingsOptions));
      }

      if (loadedOptions == null)
      {
        // No options loaded, use an empty one.
        loadedOptions = new Options();
      }

      // Stored products with an empty Id are dropped from both copies, and the cleaned overrides
      // are written back at once, so the next load does not see them again.
      if (loadedOptions.Products != null && this.loadedCustomerUserSettingsOptions != null)
      {
        // check outdated Products: products without id are no longer valid
        if (loadedOptions.Products.Any(p => p.Id == Guid.Empty))
        {
          loadedOptions.Products = null;
          this.loadedCustomerUserSettingsOptions.Products = null;
          this.SaveUserSettingsOptions();
        }
      }

      BankAndInsurance sharedBankAndInsurance;
      HouseAndLive sharedHouseAndLive;
      ThirdPillarProductsDataContainer sharedProductsDataContainer;

      bool isSharedSettingBankAndInsuranceLocked;
      // A shared section counts only when both the section and its lock flag can be read. If it is
      // locked, the shared value replaces any override. If it is unlocked, the shared value is
      // used only when the user has no override. For example, an override that is present with the
      // flag false is kept.
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(BANK_AND_INSURANCE, out sharedBankAndInsurance) && CustomerSettingsManager.SharedSetting.TryGetSetting(IS_SHARED_SETTING_BANK_AND_INSURANCE_LOCKED, out isSharedSettingBankAndInsuranceLocked))
      {
        if (isSharedSettingBankAndInsuranceLocked)
        {
          loadedOptions.BankAndInsurance = sharedBankAndInsurance;
        }
        else if (loadedOptions.BankAndInsurance == null)
        {
          loadedOptions.BankAndInsurance = sharedBankAndInsurance;
        }
      }

      bool isSharedSettingHouseAndLiveLocked;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(HOUSE_AND_LIVE, out sharedHouseAndLive) && CustomerSettingsManager.SharedSetting.TryGetSetting(IS_SHARED_SETTING_HOUSE_AND_LIVE_LOCKED, out isSharedSettingHouseAndLiveLocked))
      {
        if (isSharedSettingHouseAndLiveLocked)
        {
          loadedOptions.HouseAndLive = sharedHouseAndLive;
        }
        else if (loadedOptions.HouseAndLive == null)
        {
          loadedOptions.HouseAndLive = sharedHouseAndLive;
        }
      }

      bool isSharedSettingProductsLocked;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PRODUCTS, out sharedProductsDataContainer) && CustomerSettingsManager.SharedSetting.TryGetSetting(IS_SHARED_SETTING_PRODUCTS_LOCKED, out isSharedSettingProductsLocked))
      {
        if (isSharedSettingProductsLocked)
        {
          loadedOptions.Products = sharedProductsDataContainer.Products;
        }
        else if (loadedOptions.Products == null || loadedOptions.Products.Count == 0)
        {
          loadedOptions.Products = sharedProductsDataContainer.Products;
        }

        // Stored products with empty Ids were already removed above, so any found here come from
        // the shared setting. They are dropped, the user is warned, and the defaults below then
        // supply products.
        if (loadedOptions.Products != null && loadedOptions.Products.Any(p => p.Id == Guid.Empty))
        {
          loadedOptions.Products = null;
          // The progress indicator is suspended only while the modal message box is open.
          ProgressIndicator.Suspend(true);
          DXMessageBox.Show(System.Windows.Application.Current.MainWindow, Resources.ThirdPillarSettingsNoLongerValidMessage, Resources.ThirdPillarSettingsNoLongerValidTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
          ProgressIndicator.Suspend(false);
        }
      }

      // if we load the customer settings from the shared settings, it's lacking
      // some options. thus load the options from the default xml
      if (loadedOptions.BankAndInsurance == null || loadedOptions.HouseAndLive == null || loadedOptions.Products == null || !loadedOptions.Products.Any())
      {
        // Defaults fill only the sections that are still null, and products are replaced when null
        // or empty. If the XML is blank or cannot be deserialized, defaultOptions is null and the
        // fallbacks below apply.
        Options defaultOptions = LoadDefaultOptionsFromXml();
        if (defaultOptions != null)
        {
          loadedOptions.BankAndInsurance = loadedOptions.BankAndInsurance ?? defaultOptions.BankAndInsurance;
          loadedOptions.HouseAndLive = loadedOptions.HouseAndLive ?? defaultOptions.HouseAndLive;
          if (loadedOptions.Products == null || !loadedOptions.Products.Any())
          {
            loadedOptions.Products = defaultOptions.Products;
          }
        }
      }

      // Makes every section non-null, so callers and the snapshot clones in Options never meet a
      // null section.
      if (loadedOptions.HouseAndLive == null)
      {
        loadedOptions.HouseAndLive = new HouseAndLive();
      }

      if (loadedOptions.Products == null)
      {
        loadedOptions.Products = new Collection<ThirdPillarProduct>();
      }

      if (loadedOptions.BankAndInsurance == null)
      {
        loadedOptions.BankAndInsurance = new BankAndInsurance();
      }

      return loadedOptions;
    }

    /// <summary>
    /// Returns null for blank XML or when deserialization fails. Only deserialization errors are
    /// caught here; an error while reading the file reaches the caller.
    /// </summary>
    private static Options LoadDefaultOptionsFromXml()
    {
      Options loadedOptions = null;
      string optionsXmlData = OptionsHelper.Instance.GetXmlData();
      if (!string.IsNullOrEmpty(optionsXmlData))
      {
        try
        {
          loadedOptions = DataModelSerializer<Options>.Instance.Deserialize(optionsXmlData);
        }
        catch (Exception ex)
        {
          loadedOptions = null;
          Logger.Error("Cannot load default options", ex);
        }
      }
      return loadedOptions;
    }

    /// <summary>
    /// Decides whether the HouseAndLive override is stored, removed or left alone. With a shared
    /// section, a value equal to the shared one removes the override; otherwise the current value
    /// is stored. Without a shared section, nothing is written if the value is unchanged from the
    /// snapshot and no override is stored. Example: shared value A, user edits to B, saving stores
    /// B; the user sets A again, and saving removes the override.
    /// </summary>
    private void SaveHouseAndLive()
    {
      HouseAndLive sharedHouseAndLive;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(HOUSE_AND_LIVE, out sharedHouseAndLive))
      {
        if (SerializeComparer.Equals<HouseAndLive>(sharedHouseAndLive, this.HouseAndLive))
        {
          if (this.loadedCustomerUserSettingsOptions != null)
          {
            this.loadedCustomerUserSettingsOptions.HouseAndLive = null;
            this.SaveUserSettingsOptions();
          }

          return;
        }
      }
      else
      {
        // An existing override is rewritten even when the value matches the snapshot, so it keeps
        // following the user's current value.
        if (SerializeComparer.Equals<HouseAndLive>(this.snapshotHouseAndLive, this.HouseAndLive) && this.loadedCustomerUserSettingsOptions?.HouseAndLive == null)
        {
          return;
        }
      }

      // The first override of any section creates the override object. Its other sections stay
      // null and keep taking shared or default values.
      if (this.loadedCustomerUserSettingsOptions == null)
      {
        this.loadedCustomerUserSettingsOptions = new Options();
      }

      this.loadedCustomerUserSettingsOptions.HouseAndLive = this.HouseAndLive?.Clone();

      this.SaveUserSettingsOptions();
    }

    /// <summary>
    /// Same decision as SaveHouseAndLive, for BankAndInsurance.
    /// </summary>
    private void SaveBankAndInsurance()
    {
      BankAndInsurance sharedBankAndInsurance;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(BANK_AND_INSURANCE, out sharedBankAndInsurance))
      {
        if (SerializeComparer.Equals<BankAndInsurance>(sharedBankAndInsurance, this.BankAndInsurance))
        {
          if (this.loadedCustomerUserSettingsOptions != null)
          {
            this.loadedCustomerUserSettingsOptions.BankAndInsurance = null;
            this.SaveUserSettingsOptions();
          }

          return;
        }
      }
      else
      {
        if (SerializeComparer.Equals<BankAndInsurance>(this.snapshotBankAndInsurance, this.BankAndInsurance) && this.loadedCustomerUserSettingsOptions?.BankAndInsurance == null)
        {
          return;
        }
      }

      if (this.loadedCustomerUserSettingsOptions == null)
      {
        this.loadedCustomerUserSettingsOptions = new Options();
      }

      this.loadedCustomerUserSettingsOptions.BankAndInsurance = this.BankAndInsurance?.Clone();

      this.SaveUserSettingsOptions();
    }

    /// <summary>
    /// Same decision as SaveHouseAndLive. In addition, nothing is saved when a shared Products
    /// setting exists and the current collection is null.
    /// </summary>
    private void SaveProducts()
    {
      ThirdPillarProductsDataContainer sharedProductsDataContainer;
      if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PRODUCTS, out sharedProductsDataContainer))
      {
        if (this.Products == null)
        {
          return;
        }

        if (SerializeComparer.Equals<Collection<ThirdPillarProduct>>(sharedProductsDataContainer.Products, this.Products))
        {
          if (this.loadedCustomerUserSettingsOptions != null)
          {
            this.loadedCustomerUserSettingsOptions.Products = null;
            this.SaveUserSettingsOptions();
          }

          return;
        }
      }
      else
      {
        if (SerializeComparer.Equals<Collection<ThirdPillarProduct>>(this.snapshotProducts, this.Products) && this.loadedCustomerUserSettingsOptions?.Products == null)
        {
          return;
        }
      }

      if (this.loadedCustomerUserSettingsOptions == null)
      {
        this.loadedCustomerUserSettingsOptions = new Options();
      }

      this.loadedCustomerUserSettingsOptions.Products = this.Products?.Clone();

      this.SaveUserSettingsOptions();
    }

    #endregion
  }
}
