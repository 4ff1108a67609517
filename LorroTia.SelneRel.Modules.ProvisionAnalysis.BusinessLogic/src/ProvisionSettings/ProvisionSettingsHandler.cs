namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings
{
    using System;
    using System.Linq;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization;
    using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
    using LorroTia.SelneRel.Config;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;

    /// <summary>
    /// A process-wide singleton over the application settings. Most values merge the user's
    /// settings with the company-wide shared settings. Collections and shared strings are cached on
    /// first read and are not reloaded for the life of the instance, so later changes to the shared
    /// settings go unseen until restart.
    /// </summary>
    public class ProvisionSettingsHandler : SettingsWrapperBase
    {
        /// <summary>
        ///     The static logger.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ProvisionSettingsHandler));

        // Shared Setting Keys
        #region Constants

        private const string PA_INFLATIONRATE = "ProvisionAnalysisInflationRate";
        private const string PA_CAPITALIZATION_INTEREST = "ProvisionAnalysisCapitalizationInterest";
        private const string PA_INCLUSIVE_PARTNER = "ProvisionAnalysisInclusivePartner";
        private const string PA_PARTNER_REGULAR_BENEFITS = "ProvisionAnalysisPartnerRegularBenefits";
        private const string PA_INCLUSIVE_OFFERS = "ProvisionAnalysisInclusiveOffers";
        private const string PA_WITH_INCOME = "ProvisionAnalysisWithIncome";
        private const string PA_WITH_INTREST = "ProvisionAnalysisWithIntrest";
        private const string PA_INCLUSIVE_ASSETS = "ProvisionAnalysisInclusiveAssets";
        private const string PA_INCLUSIVE_TAXES = "ProvisionAnalysisInclusiveTaxes";
        private const string PA_USE_CAPITAL_AS_PENSION = "ProvisionAnalysisUseCapitalAsPension";
        private const string PA_DISABILITY_SHORT_TERM = "ProvisionAnalysisDisabilityShortTerm";
        private const string PA_RETIREMENT_REQUIREMENT = "ProvisionAnalysisRetirementRequirement";
        private const string PA_DEATH_REQUIREMENT = "ProvisionAnalysisDeathRequirement";
        private const string PA_DISABILITY_REQUIREMENT = "ProvisionAnalysisDisabilityRequirement";
        private const string PA_DISABILITY_SHORTTERM_REQUIREMENT = "ProvisionAnalysisDisabilityShortTermRequirement";
        private const string PA_GAP_CALCULATIONTYPE_DISABILITY = "ProvisionAnalysisGapCalculationTypeDisability";
        private const string PA_GAP_CALCULATIONTYPE_RETIREMENT = "ProvisionAnalysisGapCalculationTypeRetirement";
        private const string PA_GAP_CALCULATIONTYPE_DEATH = "ProvisionAnalysisGapCalculationTypeDeath";
        private const string PA_PENSION_AGE_MALE = "ProvisionAnalysisPensionAgeMale";
        private const string PA_PENSION_AGE_FEMALE = "ProvisionAnalysisPensionAgeFemale";
        private const string PA_IS_SHARED_SETTING_PROVISION_LOCKED = "ProvisionAnalysisIsSharedSettingProvisionLocked";

        //The shared setting keys to get the shared LOB plan definitions using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_LOBPLAN_DEFINITIONS = "ProvisionAnalysisLobPlanDefinitions";

        //The shared setting keys to get the shared report settings using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_REPORTLAYOUT_DEFINITIONS = "ProvisionAnalysisReportLayoutDefinitions";
        private const string PA_DEFAULT_REPORTLAYOUT = "ProvisionAnalysisDefaultReportLayout";
        private const string PA_HAS_ONLY_SHARED_SETTING_REPORTLAYOUTS = "ProvisionAnalysisHasOnlySharedSettingReportLayouts";
        private const string PA_LOCK_DEFAULT_REPORTLAYOUT = "ProvisionAnalysisLockDefaultReportLayout";

        //The shared setting keys to get the shared report introduction items using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_REPORTINTRODUCTIONITEM_DEFINITIONS = "ProvisionAnalysisReportIntroductionItemDefinitions";
        private const string PA_DEFAULT_REPORTINTRODUCTIONITEM = "ProvisionAnalysisDefaultReportIntroductionItem";
        private const string PA_HAS_ONLY_SHARED_SETTING_REPORTINTRODUCTIONITEMS = "ProvisionAnalysisHasOnlySharedSettingReportIntroductionItems";
        private const string PA_LOCK_DEFAULT_REPORTINTRODUCTIONITEM = "ProvisionAnalysisLockDefaultReportIntroductionItem";

        //The shared setting keys to get the shared report title images using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_REPORT_CUSTOM_TITLE_IMAGE_PATH = "ProvisionAnalysisReportCustomTitleImagePath";
        private const string PA_REPORT_DEFAULT_TITLE_IMAGE_FILE = "ProvisionAnalysisDefaultReportTitleImageFile";
        private const string PA_HAS_ONLY_SHARED_SETTING_REPORT_TITLE_IMAGE = "ProvisionAnalysisHasOnlySharedSettingReportTitleImage";
        private const string PA_LOCK_CUSTOM_REPORT_TITLE_IMAGE_PATH = "ProvisionAnalysisLockCustomReportTitleImagePath";
        private const string PA_LOCK_DEFAULT_REPORT_TITLE_IMAGE_FILE = "ProvisionAnalysisLockDefaultReportTitleImageFile";

        //The shared setting keys to get the gap calculation retirement age using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_GAP_RETIREMENT_AGE = "ProvisionAnalysisGapRetirementAge";

        //The shared setting keys to get the gap calculation disability age using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_GAP_DISABILITY_AGE = "ProvisionAnalysisGapDisabilityAge";

        //The shared setting keys to get the gap calculation death age using com.SelneRel.CustomerSetting.CustomerSetting
        private const string PA_GAP_DEATH_AGE = "ProvisionAnalysisGapDeathAge";
        #endregion

        #region own Fields

        private LobPlanDefinitionList cachedOwnPlanDefinitions;

        private ReportLayoutDataContainer cachedUserDefinedReportLayouts;

        private ReportIntroductionItemDataContainer cachedUserDefinedIntroductionItems;

        private string userDefinedReportTitleImagePath;
        private string userDefinedReportTitleImageFile;
        #endregion

        #region Shared setting Fields

        private ReportIntroductionItemDataContainer cachedSharedSystemIntroductionItems;

        private ReportIntroductionItemDataContainer cachedSharedPredefinedIntroductionItems;

        private LobPlanDefinitionList cachedSharedLobPlanDefinitions;

        private ReportLayoutDataContainer cachedSharedReportLayouts;

        private ReportLayoutDataContainer cachedSystemReportLayouts;

        private string cachedSharedReportTitleImagePath;
        private string cachedSharedDefaultReportTitleImageFile;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is private, so the only way to get an instance is through Instance.
        /// </summary>
        private ProvisionSettingsHandler() { }

        #endregion

        #region Singleton Property

        /// <summary>
        /// ExecutionAndPublication makes sure only one instance is ever built, even if several
        /// threads ask for it at once.
        /// </summary>
        private static readonly Lazy<ProvisionSettingsHandler> LazyInstance =
            new Lazy<ProvisionSettingsHandler>(() => new ProvisionSettingsHandler(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        ///     Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ProvisionSettingsHandler Instance => LazyInstance.Value;

        #endregion

        #region Methods

        /// <summary>
        /// The save.
        /// </summary>
        public override void Save()
        {
            // The collections and title images are written into the settings object first, so that
            // base.Save persists them in the same pass. Moving base.Save above these calls would
            // store stale values.
            this.SaveLobPlanDefinitions();
            this.SaveUserDefinedReportLayouts();
            this.SaveUserDefinedReportIntroductionItems();
            this.SaveUserDefinedReportTitleImages();
            base.Save();
        }

        /// <summary>
        ///     Gets the setting key by.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sharedsettingKey">The sharedsetting key.</param>
        /// <param name="userSettings">The user settings.</param>
        /// <param name="setByUser">if set to <c>true</c> [set by user].</param>
        /// <returns>Resolves a setting..</returns>
        private T GetSharedSettingByKey<T>(string sharedsettingKey, T userSettings, bool setByUser)
        {
            // Resolves one setting from three sources. A missing shared key always yields the
            // user's value. If the shared key exists and the provision lock is on, the shared
            // value wins. Otherwise the user's value wins only when the user has set it. Example:
            // the user stores an inflation rate of 1.5 with its SetByUser flag, and the shared
            // setting holds 2.0. Unlocked, this returns 1.5. Locked, it returns 2.0. With no
            // shared key at all, it returns 1.5 whatever the lock says.
            T value;
            if (!CustomerSettingsManager.SharedSetting.TryGetSetting(sharedsettingKey, out value))
            {
                return userSettings;
            }

            // The lock is checked after the key lookup, so a lock with no shared value cannot hide
            // the user's value.
            if (this.IsSharedSettingProvisionLocked)
            {
                return value;
            }

            // The user's value is returned only when its SetByUser flag is true. An untouched
            // default therefore never overrides a shared value.
            return setByUser ? userSettings : value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        protected override System.Configuration.ApplicationSettingsBase Settings => Properties.Settings.Default;

        protected override bool UpgradeRequired
        {
            get
            {
                return Properties.Settings.Default.UpgradeRequired;
            }

            set
            {
                Properties.Settings.Default.UpgradeRequired = value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     gets the interest on capital rate.
        /// </summary>
        public decimal InterestOnCapitalRate
        {
            // Each property below follows the same pattern. The getter resolves through
            // GetSharedSettingByKey. The setter refuses to write while the provision is locked,
            // then stores the value and marks it SetByUser, so from then on it beats an unlocked
            // shared value.
            get { return this.GetSharedSettingByKey(PA_CAPITALIZATION_INTEREST, Properties.Settings.Default.CapitalizationInterest, Properties.Settings.Default.CapitalizationInterestSetByUser); }
            set
            {
                // This throws rather than ignoring the write, so the caller learns that the edit
                // would have no effect while the shared value is in force.
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.CapitalizationInterest = value;
                // The flag must be set together with the value. Without it, the new value would
                // still lose to any shared value.
                Properties.Settings.Default.CapitalizationInterestSetByUser = true;
            }
        }

        /// <summary>
        ///     gets the death needs rate.
        /// </summary>
        public decimal DeathNeedsRate
        {
            get { return this.GetSharedSettingByKey(PA_DEATH_REQUIREMENT, Properties.Settings.Default.DeathRequirement, Properties.Settings.Default.DeathRequirementSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.DeathRequirement = value;
                Properties.Settings.Default.DeathRequirementSetByUser = true;
            }
        }

        /// <summary>
        ///     gets the parents disability needs to match to be shown in the gap.
        /// </summary>
        public decimal DisabilityNeedsRate
        {
            get { return this.GetSharedSettingByKey(PA_DISABILITY_REQUIREMENT, Properties.Settings.Default.DisabilityRequirement, Properties.Settings.Default.DisabilityRequirementSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.DisabilityRequirement = value;
                Properties.Settings.Default.DisabilityRequirementSetByUser = true;
            }
        }

        /// <summary>
        /// gets the disability short term needs rate.
        /// </summary>
        public decimal DisabilityShortTermNeedsRate
        {
            get { return this.GetSharedSettingByKey(PA_DISABILITY_SHORTTERM_REQUIREMENT, Properties.Settings.Default.DisabilityShortTermRequirement, Properties.Settings.Default.DisabilityShortTermRequirementSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.DisabilityShortTermRequirement = value;
                Properties.Settings.Default.DisabilityShortTermRequirementSetByUser = true;
            }
        }

        /// <summary>
        ///     gets if the short term disability should be calculated.
        /// </summary>
        public bool WithShortTermDisability
        {
            get { return this.GetSharedSettingByKey(PA_DISABILITY_SHORT_TERM, Properties.Settings.Default.DisabilityShortTerm, Properties.Settings.Default.DisabilityShortTermSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.DisabilityShortTerm = value;
                Properties.Settings.Default.DisabilityShortTermSetByUser = true;
            }
        }

        /// <summary>
        ///     gets the death gap calculation type.
        /// </summary>
        public int GapCalculationTypeDeath
        {
            get { return this.GetSharedSettingByKey(PA_GAP_CALCULATIONTYPE_DEATH, Properties.Settings.Default.GapCalculationTypeDeath, Properties.Settings.Default.GapCalculationTypeDeathSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.GapCalculationTypeDeath = value;
                Properties.Settings.Default.GapCalculationTypeDeathSetByUser = true;
            }
        }

        /// <summary>
        ///     gets the disability gap calculation type.
        /// </summary>
        public int GapCalculationTypeDisability
        {
            get { return this.GetSharedSettingByKey(PA_GAP_CALCULATIONTYPE_DISABILITY, Properties.Settings.Default.GapCalculationTypeDisability, Properties.Settings.Default.GapCalculationTypeDisabilitySetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.GapCalculationTypeDisability = value;
                Properties.Settings.Default.GapCalculationTypeDisabilitySetByUser = true;
            }
        }

        /// <summary>
        ///     gets the retiremnet gap calculation type.
        /// </summary>
        public int GapCalculationTypeRetirement
        {
            get { return this.GetSharedSettingByKey(PA_GAP_CALCULATIONTYPE_RETIREMENT, Properties.Settings.Default.GapCalculationTypeRetirement, Properties.Settings.Default.GapCalculationTypeRetirementSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.GapCalculationTypeRetirement = value;
                Properties.Settings.Default.GapCalculationTypeRetirementSetByUser = true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether inclusive assets.
        /// </summary>
        public bool InclusiveAssets
        {
            get { return this.GetSharedSettingByKey(PA_INCLUSIVE_ASSETS, Properties.Settings.Default.InclusiveAssets, Properties.Settings.Default.InclusiveAssetsSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.InclusiveAssets = value;
                Properties.Settings.Default.InclusiveAssetsSetByUser = true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the offers are included.
        /// </summary>
        public bool WithOffers
        {
            get { return this.GetSharedSettingByKey(PA_INCLUSIVE_OFFERS, Properties.Settings.Default.InclusiveOffers, Properties.Settings.Default.InclusiveOffersSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.InclusiveOffers = value;
                Properties.Settings.Default.InclusiveOffersSetByUser = true;
            }
        }

        /// <summary>
        ///     The with spouse benefits.
        /// </summary>
        public bool WithSpouseBenefits
        {
            get { return this.GetSharedSettingByKey(PA_INCLUSIVE_PARTNER, Properties.Settings.Default.InclusivePartner, Properties.Settings.Default.InclusivePartnerSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.InclusivePartner = value;
                Properties.Settings.Default.InclusivePartnerSetByUser = true;
            }
        }

        /// <summary>
        ///     gets a value indicating whether the partner regular benefits are used.
        /// </summary>
        public bool UsePartnerRegularBenefits
        {
            get { return this.GetSharedSettingByKey(PA_PARTNER_REGULAR_BENEFITS, Properties.Settings.Default.UsePartnerRegularBenefits, Properties.Settings.Default.UsePartnerRegularBenefitsSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.UsePartnerRegularBenefits = value;
                Properties.Settings.Default.UsePartnerRegularBenefitsSetByUser = true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether inclusive taxes.
        /// </summary>
        public bool InclusiveTaxes
        {
            get { return this.GetSharedSettingByKey(PA_INCLUSIVE_TAXES, Properties.Settings.Default.InclusiveTaxes, Properties.Settings.Default.InclusiveTaxesSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.InclusiveTaxes = value;
                Properties.Settings.Default.InclusiveTaxesSetByUser = true;
            }
        }

        /// <summary>
        ///     The inflation rate.
        /// </summary>
        public decimal InflationRate
        {
            get { return this.GetSharedSettingByKey(PA_INFLATIONRATE, Properties.Settings.Default.InflationRate, Properties.Settings.Default.InflationRateSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.InflationRate = value;
                Properties.Settings.Default.InflationRateSetByUser = true;
            }
        }

        /// <summary>
        ///     The pension age female.
        /// </summary>
        public int PensionAgeFemale
        {
            get { return this.GetSharedSettingByKey(PA_PENSION_AGE_FEMALE, Properties.Settings.Default.PensionAgeFemale, Properties.Settings.Default.PensionAgeFemaleSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.PensionAgeFemale = value;
                Properties.Settings.Default.PensionAgeFemaleSetByUser = true;
            }
        }

        /// <summary>
        ///     The pension age male.
        /// </summary>
        public int PensionAgeMale
        {
            get { return this.GetSharedSettingByKey(PA_PENSION_AGE_MALE, Properties.Settings.Default.PensionAgeMale, Properties.Settings.Default.PensionAgeMaleSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.PensionAgeMale = value;
                Properties.Settings.Default.PensionAgeMaleSetByUser = true;
            }
        }

        /// <summary>
        ///     gets the parents retirement needs to match to be shown in the gap.
        /// </summary>
        public decimal RetirementNeedsRate
        {
            get { return this.GetSharedSettingByKey(PA_RETIREMENT_REQUIREMENT, Properties.Settings.Default.RetirementRequirement, Properties.Settings.Default.RetirementRequirementSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.RetirementRequirement = value;
                Properties.Settings.Default.RetirementRequirementSetByUser = true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether use capital as pension.
        /// </summary>
        public bool UseCapitalAsPension
        {
            get { return this.GetSharedSettingByKey(PA_USE_CAPITAL_AS_PENSION, Properties.Settings.Default.UseCapitalAsPension, Properties.Settings.Default.UseCapitalAsPensionSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.UseCapitalAsPension = value;
                Properties.Settings.Default.UseCapitalAsPensionSetByUser = true;
            }
        }

        /// <summary>
        /// gets a value indicating if the insurant has own income
        /// </summary>
        public bool WithIncome
        {
            get { return this.GetSharedSettingByKey(PA_WITH_INCOME, Properties.Settings.Default.WithIncome, Properties.Settings.Default.WithIncomeSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.WithIncome = value;
                Properties.Settings.Default.WithIncomeSetByUser = true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether with return on investment for capital needs.
        /// </summary>
        public bool WithIntrest
        {
            get { return this.GetSharedSettingByKey(PA_WITH_INTREST, Properties.Settings.Default.WithIntrest, Properties.Settings.Default.WithIntrestSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.WithIntrest = value;
                Properties.Settings.Default.WithIntrestSetByUser = true;
            }
        }

        /// <summary>
        ///     gets the gap calculation until age for retirement.
        /// </summary>
        public int GapCalculationRetirementUntilAge
        {
            // The shared key name says "age", but the value read is the "until age" for the
            // retirement gap calculation.
            get { return this.GetSharedSettingByKey(PA_GAP_RETIREMENT_AGE, Properties.Settings.Default.GapCalculationRetirementUntilAge, Properties.Settings.Default.GapCalculationRetirementUntilAgeSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.GapCalculationRetirementUntilAge = value;
                Properties.Settings.Default.GapCalculationRetirementUntilAgeSetByUser = true;
            }
        }

        /// <summary>
        /// Gets the gap calculation until age for disability.
        /// </summary>
        public int GapCalculationDisabilityUntilAge
        {
            get { return this.GetSharedSettingByKey(PA_GAP_DISABILITY_AGE, Properties.Settings.Default.GapCalculationDisabilityUntilAge, Properties.Settings.Default.GapCalculationDisabilityUntilAgeSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.GapCalculationDisabilityUntilAge = value;
                Properties.Settings.Default.GapCalculationDisabilityUntilAgeSetByUser = true;
            }
        }

        /// <summary>
        /// Gets the age of the spouse until the death gap should be calculated.
        /// </summary>
        public int GapCalculationDeathUntilAgeSpouse
        {
            // This shared key is read as the spouse's until-age for the death gap.
            get { return this.GetSharedSettingByKey(PA_GAP_DEATH_AGE, Properties.Settings.Default.GapCalculationDeathUntilAgeSpouse, Properties.Settings.Default.GapCalculationDeathUntilAgeSpouseSetByUser); }
            set
            {
                if (this.IsSharedSettingProvisionLocked)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
                }

                Properties.Settings.Default.GapCalculationDeathUntilAgeSpouse = value;
                Properties.Settings.Default.GapCalculationDeathUntilAgeSpouseSetByUser = true;
            }
        }

        #endregion

        #region LOB Plan methods

        /// <summary>
        ///             Gets a value indicating whether the defined report introduction items are not
        ///             define by the user but by the customer administration.
        /// </summary>
        public bool HasOnlySharedSettingReportIntroductionItems
        {
            get
            {
                bool result;
                // A missing shared key counts as false, so only an explicit true from the shared
                // settings enables this flag.
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_HAS_ONLY_SHARED_SETTING_REPORTINTRODUCTIONITEMS, out result) && result;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the default report introduction item is locked.
        /// </summary>
        /// <remarks>
        ///     The user cannot set a other default report introduction item then the locked default introduction item.
        /// </remarks>
        public bool LockDefaultReportIntroductionItem
        {
            get
            {
                bool result;
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_LOCK_DEFAULT_REPORTINTRODUCTIONITEM, out result) && result;
            }
        }

        /// <summary>
        ///     Gets the shared introduction items.
        /// </summary>
        public ReportIntroductionItemDataContainer SharedIntroductionItems
        {
            // Loaded once and cached. An empty container is cached too, so a missing shared key is
            // not looked up again.
            get { return this.cachedSharedSystemIntroductionItems ?? (this.cachedSharedSystemIntroductionItems = this.LoadSharedSettingReportIntroductionItems()); }
        }

        /// <summary>
        ///     Gets the predefined introduction items.
        /// </summary>
        public ReportIntroductionItemDataContainer PredefinedIntroductionItems
        {
            // Despite the field name, this cache holds the system introduction items from the
            // local settings, not items from the shared settings.
            get { return this.cachedSharedPredefinedIntroductionItems ?? (this.cachedSharedPredefinedIntroductionItems = this.LoadSystemReportIntroductionItems()); }
        }

        /// <summary>
        ///     Gets the user defined introduction items.
        /// </summary>
        public ReportIntroductionItemDataContainer UserDefinedIntroductionItems
        {
            // Once loaded, this instance is the one that SaveUserDefinedReportIntroductionItems
            // serialises. Callers change it in place.
            get { return this.cachedUserDefinedIntroductionItems ?? (this.cachedUserDefinedIntroductionItems = this.LoadUserDefinedReportIntroductionItems()); }
        }

        /// <summary>
        ///     Gets or sets the id of the user defined default introduction item.
        /// </summary>
        /// <remarks>
        ///     The shared default introduction item should have a higher priority if the default settings for the predefiend introductiuon items is locked.
        /// </remarks>
        public Guid UserDefinedDefaultReportIntroductionItemId
        {
            // No shared lookup is done here. Any priority of the shared default when locked has to
            // be applied by the caller, using LockDefaultReportIntroductionItem and
            // SharedDefaultReportItroductionItemId.
            get { return Properties.Settings.Default.UserDefinedDefaultReportIntroductionItemId; }
            set
            {
                Properties.Settings.Default.UserDefinedDefaultReportIntroductionItemId = value;
                Properties.Settings.Default.UserDefinedDefaultReportIntroductionItemIdSetByUser = true;
            }
        }

        /// <summary>
        ///     Gets the shared default report itroduction item id.
        /// </summary>
        public Guid SharedDefaultReportItroductionItemId
        {
            get
            {
                Guid result;
                // Guid.Empty means no shared default is defined.
                if (!CustomerSettingsManager.SharedSetting.TryGetSetting(PA_DEFAULT_REPORTINTRODUCTIONITEM, out result))
                {
                    return Guid.Empty;
                }

                return result;
            }
        }

        /// <summary>
        ///     Gets the shared lob plan definitions.
        /// </summary>
        public LobPlanDefinitionList SharedLobPlanDefinitions
        {
            get { return this.cachedSharedLobPlanDefinitions ?? (this.cachedSharedLobPlanDefinitions = this.GetSharedSettingLobPlanDefinitions()); }
        }

        /// <summary>
        ///     Gets the our own uses lob plan definition.
        /// </summary>
        public LobPlanDefinitionList LobPlanDefinitions
        {
            // Reading this property loads and caches the list. That alone causes Save to write it
            // back and mark it SetByUser.
            get { return this.cachedOwnPlanDefinitions ?? (this.cachedOwnPlanDefinitions = this.GetLobPlanDefinitions()); }
            // Null is rejected, because Save uses a null cache to mean "nothing loaded, leave the
            // stored value alone".
            set { this.cachedOwnPlanDefinitions = value ?? throw new ArgumentNullException(nameof(value)); }
        }

        /// <summary>
        ///     Gets the lob plan definitions from the shared settings.
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once MemberCanBeMadeStatic.Global
        // ReSharper disable once MemberCanBePrivate.Global
        private LobPlanDefinitionList GetSharedSettingLobPlanDefinitions()
        {
            LobPlanDefinitionList sharedLobPlanDefinitions;
            // A missing or unreadable shared entry gives an empty list rather than null, so
            // callers can enumerate it without checks.
            if (!CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PA_LOBPLAN_DEFINITIONS, out sharedLobPlanDefinitions))
            {
                return new LobPlanDefinitionList();
            }

            // Remove error definitions, which are Lob Plans without id. In old versions the user could have saved lob plans without ids
            foreach (var definitionItem in sharedLobPlanDefinitions.DefinitionItems.ToList())
            {
                // Items with an empty Id cannot be referenced by Id, so they are dropped after a
                // warning.
                if (definitionItem.Id.Equals(Guid.Empty))
                {
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat("Shared Setting Lob plan without Id with description {0} loaded.", definitionItem.Description.GetText());
                    }

                    sharedLobPlanDefinitions.DefinitionItems.Remove(definitionItem);
                }

            }

            return sharedLobPlanDefinitions;

        }

        /// <summary>
        ///     Get the lob plan definitions to used in this application.
        /// </summary>
        private LobPlanDefinitionList GetLobPlanDefinitions()
        {
            try
            {
                // The stored string is used only when the user has saved it and it is not blank.
                // Otherwise an empty list is returned.
                if(Properties.Settings.Default.LobPlanDefinitionsSetByUser &&
                    !string.IsNullOrWhiteSpace(Properties.Settings.Default.LobPlanDefinitions))
                {
                    return
                        FaultTolerantXmlSerializer.DataModelSerializer<LobPlanDefinitionList>.Instance.
                        Deserialize(Properties.Settings.Default.LobPlanDefinitions, null);
                }

                return new LobPlanDefinitionList();
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to load the own lob plan definition", exception);
                // The error is rethrown after logging, so a corrupt stored list fails the caller
                // instead of being quietly replaced by an empty one.
                throw;
            }
        }

        /// <summary>
        ///     The save lob plan definitions.
        /// </summary>
        private void SaveLobPlanDefinitions()
        {
            //saves the own lob plan definitions as a setting value only if the lob plan definitions are not null.
            if (this.cachedOwnPlanDefinitions != null)
            {
                // Writes only what was loaded or assigned. If the list was never touched, the
                // stored value stays as it was.
                Properties.Settings.Default.LobPlanDefinitions =
                    FaultTolerantXmlSerializer.DataModelSerializer<LobPlanDefinitionList>.Instance.Serialize(this.cachedOwnPlanDefinitions);
                Properties.Settings.Default.LobPlanDefinitionsSetByUser = true;
            }
        }

        #endregion

        #region Report Layout methods

        /// <summary>
        ///                 Gets a value indicating whether the defined report layouts are not
        ///                 define by the user but by the customer administration.
        /// </summary>
        public bool HasOnlySharedSettingReportLayouts
        {
            get
            {
                bool result;
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_HAS_ONLY_SHARED_SETTING_REPORTLAYOUTS, out result) && result;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the default report layout is locked.
        /// </summary>
        /// <remarks>
        ///     The user cannot set a other default report layout then the locked default report layout.
        /// </remarks>
        public bool LockDefaultReportLayout
        {
            get
            {
                bool result;
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_LOCK_DEFAULT_REPORTLAYOUT, out result) && result;
            }
        }

        /// <summary>
        ///     Gets the shared report layouits.
        /// </summary>
        public ReportLayoutDataContainer SharedReportLayouts
        {
            get { return this.cachedSharedReportLayouts ?? (this.cachedSharedReportLayouts = this.LoadSharedSettingReportLayouts()); }
        }

        /// <summary>
        ///     Gets the id of the shared default report.
        /// </summary>
        /// <remarks>
        ///     The shared default report should have a higher priority if the default settings for the system reports is locked.
        /// </remarks>
        public Guid SharedDefaultReportLayoutId
        {
            get
            {
                Guid result;
                // Guid.Empty means no shared default layout is defined.
                if (!CustomerSettingsManager.SharedSetting.TryGetSetting(PA_DEFAULT_REPORTLAYOUT, out result))
                {
                    return Guid.Empty;
                }

                return result;
            }
        }

        public ReportLayoutDataContainer UserDefinedReportLayouts
        {
            get
            {
                // The cached instance is the one SaveUserDefinedReportLayouts serialises, so
                // changes made to it in place are persisted.
                return this.cachedUserDefinedReportLayouts ?? (this.cachedUserDefinedReportLayouts = this.LoadUserDefinedReportLayouts());
            }
        }

        public ReportLayoutDataContainer SystemReportLayouts
        {
            get
            {
                // System layouts are read-only here. Nothing in this class writes them back.
                return this.cachedSystemReportLayouts ?? (this.cachedSystemReportLayouts = this.LoadSystemReportLayouts());
            }
        }

        /// <summary>
        ///     Gets or sets the id of the user defined default report.
        /// </summary>
        public Guid UserDefinedDefaultReportLayoutId
        {
            // The user's choice is returned as stored. Honouring LockDefaultReportLayout and
            // SharedDefaultReportLayoutId is left to the caller.
            get { return Properties.Settings.Default.UserDefinedDefaultReportLayoutId; }
            set
            {
                Properties.Settings.Default.UserDefinedDefaultReportLayoutId = value;
                Properties.Settings.Default.UserDefinedDefaultReportLayoutIdSetByUser = true;
            }
        }

        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once MemberCanBeMadeStatic.Global
        // ReSharper disable once MemberCanBePrivate.Global
        private ReportLayoutDataContainer LoadSharedSettingReportLayouts()
        {
            ReportLayoutDataContainer sharedReportLayoutDefinitions;
            if (!CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PA_REPORTLAYOUT_DEFINITIONS, out sharedReportLayoutDefinitions))
            {
                return new ReportLayoutDataContainer();
            }

            // Remove error definitions, which are report layouts without id.
            foreach (var layoutItem in sharedReportLayoutDefinitions.LayoutItems.ToList())
            {
                if (layoutItem.Id.Equals(Guid.Empty))
                {
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat("Shared Setting Report Layout without Id with name {0} loaded.", layoutItem.LocalizedName.GetText());
                    }

                    sharedReportLayoutDefinitions.LayoutItems.Remove(layoutItem);
                }
            }

            return sharedReportLayoutDefinitions;
        }

        /// <summary>
        ///     Gets the system report layout definitions.
        /// </summary>
        private ReportLayoutDataContainer LoadSystemReportLayouts()
        {
            try
            {
                // A blank setting gives an empty container. Malformed JSON is logged and rethrown.
                return ! string.IsNullOrWhiteSpace(Properties.Settings.Default.SystemReportLayouts) ?
                    JsonSerializer.Deserialize<ReportLayoutDataContainer>(Properties.Settings.Default.SystemReportLayouts) :
                    new ReportLayoutDataContainer();
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to load the own report layouts", exception);
                throw;
            }
        }

        /// <summary>
        ///     Gets the own uses report layout definitions.
        /// </summary>
        private ReportLayoutDataContainer LoadUserDefinedReportLayouts()
        {
            try
            {
                // Both the flag and a non-blank value are required. A malformed value is logged
                // and rethrown.
                return Properties.Settings.Default.UserDefinedReportLayoutsSetByUser && ! string.IsNullOrWhiteSpace(Properties.Settings.Default.UserDefinedReportLayouts)
                    ? JsonSerializer.Deserialize<ReportLayoutDataContainer>(Properties.Settings.Default.UserDefinedReportLayouts)
                    : new ReportLayoutDataContainer();
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to load the own report layouts", exception);
                throw;
            }
        }

        /// <summary>
        ///     The save user defined report layouts.
        /// </summary>
        private void SaveUserDefinedReportLayouts()
        {
            if (this.cachedUserDefinedReportLayouts != null)
            {
                // Serialised only if the collection was loaded. The boolean argument passed to
                // Serialize is left as it is.
                Properties.Settings.Default.UserDefinedReportLayouts = JsonSerializer.Serialize(this.cachedUserDefinedReportLayouts, true);
                Properties.Settings.Default.UserDefinedReportLayoutsSetByUser = true;
            }
        }
        #endregion

        #region Report Introduction Item methods

        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once MemberCanBeMadeStatic.Global
        // ReSharper disable once MemberCanBePrivate.Global
        private ReportIntroductionItemDataContainer LoadSharedSettingReportIntroductionItems()
        {
            ReportIntroductionItemDataContainer sharedReportIntroductionItemDefinitions;
            if (!CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PA_REPORTINTRODUCTIONITEM_DEFINITIONS, out sharedReportIntroductionItemDefinitions))
            {
                return new ReportIntroductionItemDataContainer();
            }

            // Remove error definitions, which are introduction items without id.
            foreach (var layoutItem in sharedReportIntroductionItemDefinitions.IntroductionItems.ToList())
            {
                if (layoutItem.Id.Equals(Guid.Empty))
                {
                    if (Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat("Shared Setting Report Introduction Item without Id with title {0} loaded.", layoutItem.LocalizableTitle.GetText());
                    }

                    sharedReportIntroductionItemDefinitions.IntroductionItems.Remove(layoutItem);
                }
            }

            return sharedReportIntroductionItemDefinitions;
        }

        /// <summary>
        ///     Gets the system report introduction items.
        /// </summary>
        private ReportIntroductionItemDataContainer LoadSystemReportIntroductionItems()
        {
            try
            {
                return ! string.IsNullOrWhiteSpace(Properties.Settings.Default.SystemIntroductionItems) ?
                    JsonSerializer.Deserialize<ReportIntroductionItemDataContainer>(Properties.Settings.Default.SystemIntroductionItems) :
                    new ReportIntroductionItemDataContainer();
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to load the system report introduction items", exception);
                throw;
            }
        }

        /// <summary>
        ///     Gets the user defined report introduction items.
        /// </summary>
        private ReportIntroductionItemDataContainer LoadUserDefinedReportIntroductionItems()
        {
            try
            {
                return Properties.Settings.Default.UserDefinedIntroductionItemsSetByUser && ! string.IsNullOrWhiteSpace(Properties.Settings.Default.UserDefinedIntroductionItems)
                    ? JsonSerializer.Deserialize<ReportIntroductionItemDataContainer>(Properties.Settings.Default.UserDefinedIntroductionItems)
                    : new ReportIntroductionItemDataContainer();
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to load the user defined itroduction items", exception);
                // As with layouts and plan definitions, a corrupt stored value is logged and
                // rethrown, so no empty container is cached and written back by Save.
                throw;
            }
        }

        /// <summary>
        ///     The save user defined report introduction items.
        /// </summary>
        private void SaveUserDefinedReportIntroductionItems()
        {
            if (this.cachedUserDefinedIntroductionItems != null)
            {
                Properties.Settings.Default.UserDefinedIntroductionItems = JsonSerializer.Serialize(this.cachedUserDefinedIntroductionItems, true);
                Properties.Settings.Default.UserDefinedIntroductionItemsSetByUser = true;
            }
        }
        #endregion

        /// <summary>
        ///     Save the report tiltle images settings.
        /// </summary>
        private void SaveUserDefinedReportTitleImages()
        {
            // Null means the property was never read or set, so the stored value is kept. An empty
            // string that was set explicitly is still written.
            if (this.userDefinedReportTitleImagePath != null)
            {
                Properties.Settings.Default.UserDefinedReportTitleImagePath = this.userDefinedReportTitleImagePath;
                Properties.Settings.Default.UserDefinedReportTitleImagePathSetByUser = true;
            }

            if (this.userDefinedReportTitleImageFile != null)
            {
                Properties.Settings.Default.UserDefinedReportTitleImageFile = this.userDefinedReportTitleImageFile;
                Properties.Settings.Default.UserDefinedReportTitleImageFileSetByUser = true;
            }
        }

        #region Report title image methods

        /// <summary>
        ///     Gets a value indicating whether the defined custom report title image path are not
        ///     define by the user but by the customer administration.
        /// </summary>
        public bool HasOnlySharedSettingReportTitleImage
        {
            get
            {
                bool result;
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_HAS_ONLY_SHARED_SETTING_REPORT_TITLE_IMAGE, out result) &&
                       result;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the custom report title image path is locked.
        /// </summary>
        /// <remarks>
        ///     The user cannot set a image path then the shared report title image path.
        /// </remarks>
        public bool LockCustomReportTitleImagePath
        {
            get
            {
                bool result;
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_LOCK_CUSTOM_REPORT_TITLE_IMAGE_PATH, out result) && result;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the default remport rotle image file is locked.
        /// </summary>
        /// <remarks>
        ///     The user cannot set a report title image file then the shared report title imae file.
        /// </remarks>
        public bool LockDefaultReportTitleImageFile
        {
            get
            {
                bool result;
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_LOCK_DEFAULT_REPORT_TITLE_IMAGE_FILE, out result) && result;
            }
        }

        /// <summary>
        ///     Gets the system report title image path.
        /// </summary>
        public string SystemReportTitleImagePath
        {
            get { return Properties.Settings.Default.SystemReportTitleImagePath; }
        }

        /// <summary>
        ///     Gets the system report title image file.
        /// </summary>
        public string SystemReportTitleImageFile
        {
            get
            {
                return Properties.Settings.Default.SystemReportTitleImageFile;
            }
        }

        /// <summary>
        ///     Gets the shared report title image path.
        /// </summary>
        public string SharedReportTitleImagePath
        {
            get
            {
                // Only a non-null result is cached. When the shared key is missing, every read
                // queries the shared settings again and returns null.
                if (this.cachedSharedReportTitleImagePath != null)
                {
                    return this.cachedSharedReportTitleImagePath;
                }

                string result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(PA_REPORT_CUSTOM_TITLE_IMAGE_PATH, out result))
                {
                    this.cachedSharedReportTitleImagePath = result;
                }

                return this.cachedSharedReportTitleImagePath;
            }
        }

        /// <summary>
        ///     Gets the shared default report title image file.
        /// </summary>
        public string SharedDefaultReportTitleImageFile
        {
            get
            {
                // Caches only a found value, the same way as SharedReportTitleImagePath. A missing
                // key returns null and is looked up again next time.
                if (this.cachedSharedDefaultReportTitleImageFile != null)
                {
                    return this.cachedSharedDefaultReportTitleImageFile;
                }

                string result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(PA_REPORT_DEFAULT_TITLE_IMAGE_FILE, out result))
                {
                    this.cachedSharedDefaultReportTitleImageFile = result;
                }

                return this.cachedSharedDefaultReportTitleImageFile;
            }
        }

        /// <summary>
        ///     Gets or sets the user defined report title image path.
        /// </summary>
        public string UserDefinedReportTitleImagePath
        {
            get
            {
                // A null value counts as unset and is loaded from the settings. An empty string
                // that was set explicitly is kept, and Save writes it.
                if (this.userDefinedReportTitleImagePath == null)
                {
                    this.userDefinedReportTitleImagePath = Properties.Settings.Default.UserDefinedReportTitleImagePath;
                }

                return this.userDefinedReportTitleImagePath;
            }

            set { this.userDefinedReportTitleImagePath = value; }
        }

        /// <summary>
        ///     Gets or sets the user defined default report title image file.
        /// </summary>
        public string UserDefinedDefaultReportTitleImageFile
        {
            get
            {
                // Behaves like UserDefinedReportTitleImagePath. Only a null field is loaded from
                // the settings; an empty string that was set explicitly is kept, and Save writes it.
                if (this.userDefinedReportTitleImageFile == null)
                {
                    this.userDefinedReportTitleImageFile =
                        Properties.Settings.Default.UserDefinedReportTitleImageFile;
                }

                return this.userDefinedReportTitleImageFile;
            }

            set { this.userDefinedReportTitleImageFile = value; }
        }

        #endregion

        #region Lock Properties

        /// <summary>
        /// Gets a value indicating whether the provision analysis is locked.
        /// </summary>
        public bool IsSharedSettingProvisionLocked
        {
            get
            {
                bool isLocked;
                // A missing shared key means unlocked. Every property getter and setter checks
                // this, so the shared settings are queried on each access.
                return CustomerSettingsManager.SharedSetting.TryGetSetting(PA_IS_SHARED_SETTING_PROVISION_LOCKED, out isLocked) && isLocked;
            }
        }
        #endregion
    }
}
