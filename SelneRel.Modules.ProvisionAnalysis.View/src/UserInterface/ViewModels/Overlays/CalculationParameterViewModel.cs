/*
 * Backs an overlay that edits one variant's calculation parameters: settings shared by the whole
 * variant, plus personal settings for the leading person and, when present, a second person.
 * Shared setters write through variantViewModel.GeneralSettingsVm and then call
 * Parent.RefreshGeneralSettings. Personal setters write into the ProvisionPersonalSettings objects
 * captured at construction, and some of them run BusinessRules validation. Every write runs inside
 * a RecalcDelayed scope. Computed needs come from ResultLeading and ResultSecond, which are
 * refreshed whenever the variant's Result dependency property changes. The constructor subscribes
 * to that change, and Close removes the subscription.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays
{
    /// <summary>
    /// Logic for the parameter details
    /// </summary>
    public class CalculationParameterViewModel : CalculatableBaseViewModel
    {
        #region Private Members
        /// <summary>
        /// Group tag for properties that read computed results. VariantResultsChanged raises this
        /// group after it replaces ResultLeading and ResultSecond, so values such as NeedDeath and
        /// IsScenarioValid update together.
        /// </summary>
        private const string SETTINGS_RESULT = "Result";
        /// <summary>
        /// Group tag for read-only and override properties that VariantResultsChanged re-raises on
        /// every Result change, along with the result group.
        /// </summary>
        private const string SETTINGS = "Settings";
        /// <summary>
        /// Captured once in the constructor and never reassigned. All leading-person setters write
        /// straight into this object rather than through a view model.
        /// </summary>
        private readonly ProvisionPersonalSettings provisionPersonalSettingsLeading;
        /// <summary>
        /// Null when the variant had no second person at construction. Every second-person getter
        /// uses ?. so it yields null in that case. Most second-person setters check for null and
        /// skip the write.
        /// </summary>
        private readonly ProvisionPersonalSettings provisionPersonalSettingsSecond;
        /// <summary>
        /// Backing field for the lazily created close command. It stays null until
        /// CloseParameterDetailCommand is first read.
        /// </summary>
        private ICommand closeParameterDetailCommand;

        /// <summary>
        /// The Localizer for GapCalculationTypeDeath
        /// </summary>
        private readonly GapCalculationTypeDeathLocalizer gapCalculationTypeDeathLocalizer =
            new GapCalculationTypeDeathLocalizer();

        /// <summary>
        /// The Localizer for GapCalculationTypeDisability
        /// </summary>
        private readonly GapCalculationTypeDisabilityLocalizer gapCalculationTypeDisabilityLocalizer =
            new GapCalculationTypeDisabilityLocalizer();

        /// <summary>
        /// The Localizer for GapCalculationTypeRetirement
        /// </summary>
        private readonly GapCalculationTypeRetirementLocalizer gapCalculationTypeRetirementLocalizer =
            new GapCalculationTypeRetirementLocalizer();

        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="variantViewModel">VariantViewModel</param>
        public CalculationParameterViewModel(IParameterHostVm parent, VariantViewModel variantViewModel)
            : base(variantViewModel)
        {
            // The property is assigned before the settings fields are read, because both of the
            // next lines reach the provision variant through it.
            this.variantViewModel = variantViewModel;
            // Reads the leading provision's settings object. The code gives no fallback if
            // ProvisionLeading is null.
            provisionPersonalSettingsLeading = this.variantViewModel.ProvisionVariant.ProvisionLeading.PersonalSettings;
            // The ?. leaves this field null when ProvisionSecond is null, and the second-person
            // members are written around that case.
            provisionPersonalSettingsSecond = this.variantViewModel.ProvisionVariant.ProvisionSecond?.PersonalSettings;

            // Parent must be set before any setter runs, because the shared-settings setters call
            // Parent.RefreshGeneralSettings and Close calls Parent.CloseParameterView.
            Parent = parent;

            // Initialize fills the enum lists and subscribes to Result changes. It runs inside a
            // RecalcDelayed scope, which is disposed as soon as Initialize returns.
            using (RecalcDelayed())
            {
                Initialize();
            }
        }

        /// <summary>
        /// The current variant
        /// </summary>
        public VariantViewModel variantViewModel { get; protected set; }

        /// <summary>
        /// Property that describes the ParameterHostVM that holds this ViewModel
        /// </summary>
        public IParameterHostVm Parent { get; }

        /// <summary>
        /// Localized choices for the disability gap type combo box. These list properties are
        /// filled once in Initialize and raise no change notification of their own, so they must be
        /// set during construction, before bindings read them.
        /// </summary>
        public IList<EnumLocalized<GapCalculationTypeDisability>> GapCalculationTypesDisability { get; set; }

        public IList<EnumLocalized<GapCalculationTypeDeath>> GapCalculationTypesDeath { get; set; }

        public IList<EnumLocalized<GapCalculationTypeRetirement>> GapCalculationTypesRetirement { get; set; }

        /// <summary>
        /// Reads the variant live on every access. In contrast, provisionPersonalSettingsSecond was
        /// captured once at construction.
        /// </summary>
        public bool IsSecondPersonActive => variantViewModel.ProvisionVariant.ProvisionSecond != null;

        /// <summary>
        /// Pattern shared by the general-settings setters down to UseCapitalAsPension: write
        /// GeneralSettingsVm inside a RecalcDelayed scope, dispose the scope, then raise this
        /// property's change and ask Parent to refresh its own copy of the shared settings.
        /// Notification and refresh therefore happen after the scope ends, unlike the personal
        /// setters, which raise while still inside it.
        /// </summary>
        public decimal InflationRate
        {
            get => variantViewModel.GeneralSettingsVm.InflationRate;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.InflationRate = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public decimal InterestOnCapitalRate
        {
            get => variantViewModel.GeneralSettingsVm.InterestOnCapitalRate;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.InterestOnCapitalRate = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool WithSpouseBenefits
        {
            get => variantViewModel.GeneralSettingsVm.WithSpouseBenefits;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.WithSpouseBenefits = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool UsePartnerRegularBenefits
        {
            get => variantViewModel.GeneralSettingsVm.UsePartnerRegularBenefits;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.UsePartnerRegularBenefits = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool WithOffers
        {
            get => variantViewModel.GeneralSettingsVm.WithOffers;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.WithOffers = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool WithAssets
        {
            get => variantViewModel.GeneralSettingsVm.WithAssets;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.WithAssets = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool WithShortTermDisability
        {
            get => variantViewModel.GeneralSettingsVm.WithShortTermDisability;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.WithShortTermDisability = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool WithIncome
        {
            get => variantViewModel.GeneralSettingsVm.WithIncome;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.WithIncome = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool WithIntrest
        {
            get => variantViewModel.GeneralSettingsVm.WithIntrest;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.WithIntrest = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        public bool InclusiveTaxes
        {
            get => variantViewModel.GeneralSettingsVm.InclusiveTaxes;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.InclusiveTaxes = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        /// <summary>
        /// The getter reads ProvisionVariant.GeneralSettings, while the setter writes through
        /// GeneralSettingsVm. The value shown is whatever the variant's GeneralSettings reports
        /// after the write.
        /// </summary>
        public bool UseCapitalAsPension
        {
            get => variantViewModel.ProvisionVariant.GeneralSettings.UseCapitalAsPension;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.UseCapitalAsPension = value;
                }
                RaisePropertyChanged();
                Parent.RefreshGeneralSettings();
            }
        }

        /// <summary>
        /// Not editable here. It is tagged with the settings group so that it is re-raised on each
        /// Result change.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsLightVersion => variantViewModel.IsLightVersion;

        #region Retirement

        /// <summary>
        /// Edits the leading person's retirement age. Null is stored as given, with no range check
        /// in this class.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public int? RetirementAgeOverridden
        {
            get => provisionPersonalSettingsLeading.RetirementAge;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.RetirementAge = value;
                    // Runs after the new age is stored, so validation sees the updated value for
                    // the whole variant, not only the leading person.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Constant true. Bindings that depend on it always treat the retirement age as
        /// overridable.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsRetirementAgeOverridden => true;

        /// <summary>
        /// Computed age from the last result. It is null until VariantResultsChanged has set
        /// ResultLeading, or when that result chain is null.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public int? RetirementAge => ResultLeading?.RetirementAge;

        /// <summary>
        /// Pattern for the leading-person rate and override setters: store the value in the
        /// captured settings and raise the change, both inside the RecalcDelayed scope. These
        /// setters run no validation.
        /// </summary>
        public decimal RetirementNeedsRate
        {
            get => provisionPersonalSettingsLeading.RetirementNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.RetirementNeedsRate = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Effective retirement need from the result. It is paired with NeedRetirementOverridden,
        /// which holds the user's stored value, and stays null until a result is present.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedRetirement => ResultLeading?.RetirementNeedsEffective;

        /// <summary>
        /// A nullable override written straight to the personal settings. Setting null stores null.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedRetirementOverridden
        {
            get => provisionPersonalSettingsLeading.NeedRetirement;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.NeedRetirement = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Constant true, like the other Is...Overridden flags in this class.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsNeedRetirementOverridden => true;

        #endregion Retirement

        #region Disability

        /// <summary>
        /// Leading person's disability needs rate. A non-nullable decimal, so every value the
        /// binding delivers is stored.
        /// </summary>
        public decimal DisabilityNeedsRate
        {
            get => provisionPersonalSettingsLeading.DisabilityNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.DisabilityNeedsRate = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal DisabilityShortTermNeedsRate
        {
            get => provisionPersonalSettingsLeading.DisabilityShortTermNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.DisabilityShortTermNeedsRate = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Effective short-term disability need. It becomes null whenever the variant's Result, or
        /// the leading result beneath it, is null.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedDisabilityShortTerm => ResultLeading?.DisabilityShortTermNeedsEffective;

        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedDisabilityShortTermOverridden
        {
            get => provisionPersonalSettingsLeading.NeedDisabilityShortTerm;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.NeedDisabilityShortTerm = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsDisabilityShortTermNeedOverridden => true;

        /// <summary>
        /// Long-term counterpart of NeedDisabilityShortTerm, read from the same ResultLeading
        /// snapshot.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedDisability => ResultLeading?.DisabilityNeedsEffective;

        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedDisabilityOverridden
        {
            get => provisionPersonalSettingsLeading.NeedDisability;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.NeedDisability = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsNeedDisabilityOverridden => true;

        #endregion Disability

        #region Death

        public decimal DeathNeedsRate
        {
            get => provisionPersonalSettingsLeading.DeathNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.DeathNeedsRate = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Effective death need from ResultLeading. It refreshes only through the result group
        /// raised in VariantResultsChanged.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedDeath => ResultLeading?.DeathNeedsEffective;

        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedDeathOverridden
        {
            get => provisionPersonalSettingsLeading.NeedDeath;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.NeedDeath = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsNeedDeathOverridden => true;

        #endregion Death

        #region GapCalcRetirement

        /// <summary>
        /// The retirement gap type lives in the variant's shared settings, not per person, so both
        /// people share it. Unlike the disability and death types, this setter runs no
        /// BusinessRules validation.
        /// </summary>
        public GapCalculationTypeRetirement GapCalculationTypeRetirement
        {
            get => variantViewModel.GeneralSettingsVm.GapCalculationTypeRetirement;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.GapCalculationTypeRetirement = value;
                    RaisePropertyChanged();
                    // Raised because the required flag is derived from the new type. The until-age
                    // is re-raised next so its field refreshes when its visibility or requirement
                    // changes.
                    RaisePropertyChanged(() => IsGapCalculationTypeRetirementRequired);
                    RaisePropertyChanged(() => GapCalculationRetirementUntilAge);
                }
            }
        }

        /// <summary>
        /// Example: UntilCertainAge gives true, UntilCertainAgeOfSpouse gives true, and any other
        /// value gives false.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsGapCalculationTypeRetirementRequired =>
            GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAge ||
            GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAgeOfSpouse;

        /// <summary>
        /// Shared retirement until-age. The setter also re-raises the required flag, even though
        /// that flag depends only on the type.
        /// </summary>
        public int? GapCalculationRetirementUntilAge
        {
            get => variantViewModel.GeneralSettingsVm.GapCalculationRetirementUntilAge;
            set
            {
                using (RecalcDelayed())
                {
                    variantViewModel.GeneralSettingsVm.GapCalculationRetirementUntilAge = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => IsGapCalculationTypeRetirementRequired);
                }
            }
        }

        #endregion GapCalcRetirement

        #region GapCalcDisability

        /// <summary>
        /// Stores the leading person's disability gap type, then validates the gap until-dates of
        /// the whole variant before notifying. Listeners therefore see values that have already
        /// been validated.
        /// </summary>
        public GapCalculationTypeDisability GapCalculationTypeDisability
        {
            get => provisionPersonalSettingsLeading.GapCalculationTypeDisability;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.GapCalculationTypeDisability = value;
                    // Validation runs on the entire ProvisionVariant, so it can cover the second
                    // person's settings as well.
                    BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => IsGapCalculationTypeDisabilityRequired);
                    RaisePropertyChanged(() => GapCalculationDisabilityUntilAge);
                }
            }
        }

        /// <summary>
        /// The until-age is required only for UntilCertainAge.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsGapCalculationTypeDisabilityRequired =>
            GapCalculationTypeDisability == GapCalculationTypeDisability.UntilCertainAge;

        /// <summary>
        /// Leading person's disability until-age. Any change, including null, is followed by
        /// gap-date validation of the variant.
        /// </summary>
        public int? GapCalculationDisabilityUntilAge
        {
            get => provisionPersonalSettingsLeading.GapCalculationDisabilityUntilAge;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.GapCalculationDisabilityUntilAge = value;
                    BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged();
                }
            }
        }

        #endregion GapCalcDisability

        #region GapCalcDeath

        /// <summary>
        /// Same sequence as the disability type: store, validate the variant's gap until-dates,
        /// raise this property, then raise the dependent flag and until-age.
        /// </summary>
        public GapCalculationTypeDeath GapCalculationTypeDeath
        {
            get => provisionPersonalSettingsLeading.GapCalculationTypeDeath;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.GapCalculationTypeDeath = value;
                    BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => IsGapCalculationTypeDeathRequired);
                    RaisePropertyChanged(() => GapCalculationDeathUntilAgeSpouse);
                }
            }
        }

        /// <summary>
        /// True only for UntilCertainAgeOfSpouse. Every other death gap type leaves the spouse
        /// until-age not required.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsGapCalculationTypeDeathRequired => GapCalculationTypeDeath == GapCalculationTypeDeath.UntilCertainAgeOfSpouse;

        /// <summary>
        /// The spouse until-age used when the death gap type is UntilCertainAgeOfSpouse. Each write
        /// is validated against the variant's gap dates.
        /// </summary>
        public int? GapCalculationDeathUntilAgeSpouse
        {
            get => provisionPersonalSettingsLeading.GapCalculationDeathUntilAgeSpouse;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsLeading.GapCalculationDeathUntilAgeSpouse = value;
                    BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged();
                }
            }
        }

        #endregion GapCalcDeath

        #region SecondPerson

        #region Retirement

        /// <summary>
        /// With no second person, the getter returns null and the setter does nothing, including
        /// raising no notification.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public int? RetirementAgeSecondOverridden
        {
            get => provisionPersonalSettingsSecond?.RetirementAge;
            set
            {
                using (RecalcDelayed())
                {
                    // Validation and notification sit inside this check, so a missing second
                    // person skips all three steps.
                    if (provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.RetirementAge = value;
                        BusinessRules.ValidateValuesAffectedByRetirementDates(
                            variantViewModel.ProvisionVariant);
                        RaisePropertyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Constant true, mirroring the leading-person flag.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsRetirementAgeSecondOverridden => true;

        /// <summary>
        /// Computed second-person retirement age. It is null with no second person or no
        /// ProvisionSecondResult.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public int? RetirementAgeSecond => ResultSecond?.RetirementAge;

        /// <summary>
        /// Exposed as nullable so it can show nothing when there is no second person. The
        /// underlying setting is non-nullable, which is why the setter needs a value.
        /// </summary>
        public decimal? RetirementNeedsRateSecond
        {
            get => provisionPersonalSettingsSecond?.RetirementNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    // Example: a null value from a cleared field, or no second person, leaves the
                    // stored rate unchanged and raises nothing. A value of 0.7 is stored as 0.7.
                    if (value != null && provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.RetirementNeedsRate = value.Value;
                        RaisePropertyChanged();
                    }
                }
            }
        }

        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedRetirementSecond => ResultSecond?.RetirementNeedsEffective;

        /// <summary>
        /// Unlike the rate setters, this setter writes without first checking
        /// provisionPersonalSettingsSecond, so it depends on a second person being present.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedRetirementOverriddenSecond
        {
            get => provisionPersonalSettingsSecond?.NeedRetirement;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsSecond.NeedRetirement = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsNeedRetirementOverriddenSecond => true;

        #endregion Retirement

        #region Disability

        /// <summary>
        /// Same guard as RetirementNeedsRateSecond. Both a value and a second person are needed
        /// before anything is stored or raised.
        /// </summary>
        public decimal? DisabilityNeedsRateSecond
        {
            get => provisionPersonalSettingsSecond?.DisabilityNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    if (value != null && provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.DisabilityNeedsRate = value.Value;
                        RaisePropertyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Short-term variant of the guarded second-person rate setters. A null value is ignored
        /// rather than stored.
        /// </summary>
        public decimal? DisabilityShortTermNeedsRateSecond
        {
            get => provisionPersonalSettingsSecond?.DisabilityShortTermNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    if (value != null && provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.DisabilityShortTermNeedsRate = value.Value;
                        RaisePropertyChanged();
                    }
                }
            }
        }

        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedDisabilityShortTermSecond => ResultSecond?.DisabilityShortTermNeedsEffective;

        /// <summary>
        /// Writes the second person's short-term override directly, with no null check on the
        /// settings object.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedDisabilityShortTermOverriddenSecond
        {
            get => provisionPersonalSettingsSecond?.NeedDisabilityShortTerm;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsSecond.NeedDisabilityShortTerm = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsDisabilityShortTermNeedOverriddenSecond => true;

        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedDisabilitySecond => ResultSecond?.DisabilityNeedsEffective;

        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedDisabilityOverriddenSecond
        {
            get => provisionPersonalSettingsSecond?.NeedDisability;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsSecond.NeedDisability = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsNeedDisabilityOverriddenSecond => true;

        #endregion Disability

        #region Death

        /// <summary>
        /// Guarded like the other second-person rates. With no second person the getter yields null
        /// and the setter ignores the input.
        /// </summary>
        public decimal? DeathNeedsRateSecond
        {
            get => provisionPersonalSettingsSecond?.DeathNeedsRate;
            set
            {
                using (RecalcDelayed())
                {
                    if (value != null && provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.DeathNeedsRate = value.Value;
                        RaisePropertyChanged();
                    }
                }
            }
        }

        [PropertyChangedGroup(SETTINGS_RESULT)]
        public decimal? NeedDeathSecond => ResultSecond?.DeathNeedsEffective;

        [PropertyChangedGroup(SETTINGS)]
        public decimal? NeedDeathOverriddenSecond
        {
            get => provisionPersonalSettingsSecond?.NeedDeath;
            set
            {
                using (RecalcDelayed())
                {
                    provisionPersonalSettingsSecond.NeedDeath = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(SETTINGS)]
        public bool IsNeedDeathOverriddenSecond => true;

        #endregion Death

        #region GapCalcDisability

        /// <summary>
        /// Nullable so it can bind to nothing when there is no second person. Setting null is
        /// ignored rather than clearing the stored non-nullable type.
        /// </summary>
        public GapCalculationTypeDisability? GapCalculationTypeDisabilitySecond
        {
            get => provisionPersonalSettingsSecond?.GapCalculationTypeDisability;
            set
            {
                using (RecalcDelayed())
                {
                    if (value != null && provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.GapCalculationTypeDisability = value.Value;
                        BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                        RaisePropertyChanged();
                        RaisePropertyChanged(() => IsGapCalculationTypeDisabilitySecondRequired);
                        RaisePropertyChanged(() => GapCalculationDisabilityUntilAgeSecond);
                    }
                }
            }
        }

        /// <summary>
        /// False when there is no second person, because a null type never equals UntilCertainAge.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsGapCalculationTypeDisabilitySecondRequired =>
            GapCalculationTypeDisabilitySecond == GapCalculationTypeDisability.UntilCertainAge;

        /// <summary>
        /// Stores null as given when a second person exists, then validates the variant's gap
        /// until-dates.
        /// </summary>
        public int? GapCalculationDisabilityUntilAgeSecond
        {
            get => provisionPersonalSettingsSecond?.GapCalculationDisabilityUntilAge;
            set
            {
                using (RecalcDelayed())
                {
                    if (provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.GapCalculationDisabilityUntilAge = value;
                        BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                        RaisePropertyChanged();
                    }
                }
            }
        }

        #endregion GapCalcDisability

        #region GapCalcDeath

        /// <summary>
        /// Mirrors GapCalculationTypeDisabilitySecond: a null value or no second person means
        /// nothing is stored, validated or raised.
        /// </summary>
        public GapCalculationTypeDeath? GapCalculationTypeDeathSecond
        {
            get => provisionPersonalSettingsSecond?.GapCalculationTypeDeath;
            set
            {
                using (RecalcDelayed())
                {
                    if (value != null && provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.GapCalculationTypeDeath = value.Value;
                        BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                        RaisePropertyChanged();
                        RaisePropertyChanged(() => IsGapCalculationTypeDeathSecondRequired);
                        RaisePropertyChanged(() => GapCalculationDeathUntilAgeSpouseSecond);
                    }
                }
            }
        }

        /// <summary>
        /// The lifted comparison makes a null type compare unequal, so the flag is false when there
        /// is no second person.
        /// </summary>
        [PropertyChangedGroup(SETTINGS)]
        public bool IsGapCalculationTypeDeathSecondRequired =>
            GapCalculationTypeDeathSecond == GapCalculationTypeDeath.UntilCertainAgeOfSpouse;

        /// <summary>
        /// Written only when a second person exists. Validation follows every stored change.
        /// </summary>
        public int? GapCalculationDeathUntilAgeSpouseSecond
        {
            get => provisionPersonalSettingsSecond?.GapCalculationDeathUntilAgeSpouse;
            set
            {
                using (RecalcDelayed())
                {
                    if (provisionPersonalSettingsSecond != null)
                    {
                        provisionPersonalSettingsSecond.GapCalculationDeathUntilAgeSpouse = value;
                        BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                        RaisePropertyChanged();
                    }
                }
            }
        }

        #endregion GapCalcDeath

        #endregion SecondPerson

        /// <summary>
        /// True once the variant holds any Result. It is re-evaluated with the result group on each
        /// Result change.
        /// </summary>
        [PropertyChangedGroup(SETTINGS_RESULT)]
        public bool IsScenarioValid => variantViewModel.Result != null;

        /// <summary>
        /// Created on first access and then reused. The command parameter is ignored, and the
        /// command does not implement a can-execute check.
        /// </summary>
        public ICommand CloseParameterDetailCommand =>
            closeParameterDetailCommand ?? (closeParameterDetailCommand = new RelayCommand(o =>
            {
                Close();
            }));

        /// <summary>
        /// The order matters: the Result subscription is removed before Parent closes the view.
        /// </summary>
        private void Close()
        {
            // AddValueChanged on a DependencyPropertyDescriptor keeps a strong reference to the
            // handler. Until this removal runs, the variant keeps this view model alive and keeps
            // calling VariantResultsChanged.
            UnsubscribeEvents();
            Parent.CloseParameterView();
        }

        /// <summary>
        /// Called once from the constructor. The three enum lists are filled before the
        /// subscription, so they are ready when the first notification arrives.
        /// </summary>
        private void Initialize()
        {
            GapCalculationTypesDeath = gapCalculationTypeDeathLocalizer.GetLocalizedEnumList();
            GapCalculationTypesDisability = gapCalculationTypeDisabilityLocalizer.GetLocalizedEnumList();
            GapCalculationTypesRetirement = gapCalculationTypeRetirementLocalizer.GetLocalizedEnumList();

            // Subscribes last. No result snapshot is taken here, so ResultLeading and ResultSecond
            // stay unset until the first Result change.
            SubscribeEvents();
        }

        /// <summary>
        /// Listens to the ResultProperty dependency property on this specific variant instance, not
        /// on every VariantViewModel.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .AddValueChanged(variantViewModel, VariantResultsChanged);
        }
        /// <summary>
        /// Replaces both result snapshots from the new Result, then raises every property tagged
        /// with either group, so the override values and effective values refresh together.
        /// </summary>
        private void VariantResultsChanged(object sender, System.EventArgs e)
        {
            // Each ?. step yields null if Result, the leading result, or its settings result is
            // missing. Dependent properties then report null instead of a value.
            ResultLeading = variantViewModel.Result?.ProvisionLeadingResult?.ProvisionPersonalSettingsResult;
            ResultSecond = variantViewModel.Result?.ProvisionSecondResult?.ProvisionPersonalSettingsResult;
            // The settings group is raised before the result group. Both run on every change, even
            // if only one snapshot actually changed.
            RaisePropertyChangedForGroup(SETTINGS);
            RaisePropertyChangedForGroup(SETTINGS_RESULT);
        }

        /// <summary>
        /// Must pass the same variantViewModel instance and handler that SubscribeEvents
        /// registered, otherwise nothing is removed.
        /// </summary>
        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .RemoveValueChanged(variantViewModel, VariantResultsChanged);
        }

        /// <summary>
        /// Snapshot of the leading person's computed settings result. The constructor does not set
        /// it, and inside this class only VariantResultsChanged assigns it.
        /// </summary>
        public ProvisionPersonalSettingsResult ResultLeading { get; set; }
        public ProvisionPersonalSettingsResult ResultSecond { get; set; }
        #endregion Public Members
    }
}
