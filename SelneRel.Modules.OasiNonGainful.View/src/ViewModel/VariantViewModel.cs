/*
 * Presents one calculation variant to the view by wrapping its business object and a per-variant
 * calculation logic object that reports results through an event. Property setters and commands
 * change the business object inside using blocks on the object returned by RecalcDelayed. They
 * often apply business rules before asking the parent view model to refresh. When a result
 * arrives, CalculationLogicResultChanged stores it and raises ResultChanged. It then rebuilds the
 * asset and pension child view models and raises change notifications for every result-bound
 * property. The clear, clone and delete commands keep the repository calculator and the parent's
 * VariantViewModels list in step, so each variant in one has a matching entry in the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Common;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using SelneRel.Modules.Utilities.Calculation;
using BusinessObject = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties.Resources;

    /// <summary>
    /// One variant row: exposes editable inputs from the business object and read-only values from
    /// the latest calculation result, grouped by PropertyChangedGroup so they can be refreshed
    /// together.
    /// </summary>
    public class VariantViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        #region Constants

        /// <summary>
        /// Group of properties read from the business object; RefreshViewProperties raises it
        /// together with the result group.
        /// </summary>
        private const string VARIANT_GROUP = "VariantGroup";
        /// <summary>
        /// Group name raised by the Year setter after the year changes.
        /// </summary>
        private const string YEAR_GROUP = "YearGroup";
        /// <summary>
        /// Group of properties derived from Result; CalculationLogicResultChanged raises it after
        /// each new result.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        /// <summary>
        /// Flips the sign of eligible contributions for display, for example an
        /// EligibleContributionLeading of 500 is shown as -500.
        /// </summary>
        private const int NEGATIVE_FACTOR = -1;

        #endregion

        #region Fields

        /// <summary>
        /// Created once per variant in the constructor on the same business object; its
        /// ResultChanged event is the only path by which Result is updated here.
        /// </summary>
        private readonly OasiNonGainfulLogic calculationLogic;

        /// <summary>
        /// Lazily created command instances; resetVariantCommand backs ClearVariantCommand.
        /// </summary>
        private ICommand resetVariantCommand;
        private ICommand cloneVariantCommand;
        private ICommand deleteVariantCommand;
        /// <summary>
        /// Taken from the UI culture at construction and passed to the tax wrapper when building
        /// tooltip text, so a later culture change does not affect it.
        /// </summary>
        private readonly Language language;

        #endregion

        #region Dependency Properties
        
        /// <summary>
        /// Result is stored as a dependency property, registered under the name taken from the
        /// Result property expression.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<VariantViewModel>.GetPropertyName(variantViewModel => variantViewModel.Result), 
            typeof(OasiNonGainfulResult), 
            typeof(VariantViewModel),
            new PropertyMetadata(default(OasiNonGainfulResult)));

        #endregion

        #region Events

        /// <summary>
        /// Raised after Result has been set but before the asset and pension view models are
        /// rebuilt and the result group is notified.
        /// </summary>
        public event EventHandler<EventArgs> ResultChanged;

        #endregion

        #region Actions

        /// <summary>
        /// Bound to the reset action; the command is created on first access and reused afterwards.
        /// </summary>
        public ICommand ClearVariantCommand => resetVariantCommand ?? (resetVariantCommand = new RelayCommand(param => ClearVariant()));

        /// <summary>
        /// Replaces this variant with a fresh one holding default values at the same position. The
        /// index is read before Remove, so Insert puts the new view model where this one was. The
        /// notification is shown only after the using block has ended.
        /// </summary>
        private void ClearVariant()
        {
            using (RecalcDelayed())
            {
                var index = OasiNonGainfulViewModelViewModel.VariantViewModels.IndexOf(this);

                var variant = BusinessObjectFactory.CreateVariant();
                OasiNonGainfulViewModelViewModel.LoadDefaultValues(variant);

                // The calculator swaps the old business object for the new one, so the list of
                // calculated variants matches the view model list.
                Repository.Instance.OasiNonGainfulCalculator.RemoveOasiNonGainful(OasiNonGainful);
                Repository.Instance.OasiNonGainfulCalculator.AddOasiNonGainful(variant);

                OasiNonGainfulViewModelViewModel.VariantViewModels.Remove(this);
                OasiNonGainfulViewModelViewModel.VariantViewModels.Insert(index, new VariantViewModel(variant, OasiNonGainfulViewModelViewModel));
            }
            
            var notificationText = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.NotificationTextVariantCleared);
            NotificationService.Instance.ShowMessage(notificationText, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Bound to the clone action; the command is created lazily and cached.
        /// </summary>
        public ICommand CloneVariantCommand => cloneVariantCommand ?? (cloneVariantCommand = new RelayCommand(param => CloneVariant()));

        /// <summary>
        /// Asks the calculator for a copy of this variant, registers it, and places its view model
        /// directly after this one (index + 1).
        /// </summary>
        private void CloneVariant()
        {
            using (RecalcDelayed())
            {
                var variant = Repository.Instance.OasiNonGainfulCalculator.CloneOasiNonGainfulVariant(OasiNonGainful);
                Repository.Instance.OasiNonGainfulCalculator.AddOasiNonGainful(variant);

                var index = OasiNonGainfulViewModelViewModel.VariantViewModels.IndexOf(this) + 1;
                OasiNonGainfulViewModelViewModel.VariantViewModels.Insert(index, new VariantViewModel(variant, OasiNonGainfulViewModelViewModel));
            }
            
            var notificationText = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.NotificationTextVariantCloned);
            NotificationService.Instance.ShowMessage(notificationText, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// The delete command is enabled only while CanDeleteVariant returns true.
        /// </summary>
        public ICommand DeleteVariantCommand => deleteVariantCommand ?? (deleteVariantCommand = 
            new RelayCommand(param => DeleteVariant(), CanDeleteVariant));

        /// <summary>
        /// Removes the variant from both the calculator and the parent list while a progress
        /// indicator is shown.
        /// </summary>
        private void DeleteVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                Repository.Instance.OasiNonGainfulCalculator.RemoveOasiNonGainful(OasiNonGainful);
                OasiNonGainfulViewModelViewModel.VariantViewModels.Remove(this);
            }

        }

        /// <summary>
        /// Keeps at least one variant: with a single variant left, deletion is disabled.
        /// </summary>
        private bool CanDeleteVariant(object o)
        {
            return OasiNonGainfulViewModelViewModel.VariantViewModels.Count > 1;
        }

        #endregion

        #region Properties with observable PropertyChanged event
        /// <summary>
        /// Set once in the constructor; all editable properties read and write through it.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public BusinessObject OasiNonGainful { get; }

        /// <summary>
        /// Parent view model, used to reach sibling variants and to refresh the whole view.
        /// </summary>
        public OasiNonGainfulViewModel OasiNonGainfulViewModelViewModel { get; }

        /// <summary>
        /// The displayed name is the business object's Description; InitializeDescriptions fills it
        /// when empty.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public string VariantName
        {
            get => OasiNonGainful.Description;
            set
            {
                OasiNonGainful.Description = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// After a calculation, the partnership comes from the result's person result and can be
        /// null if that is null. Before any result exists, the override is used, then the family's
        /// partnership.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public PartnershipType? SelectedPartnership
        {
            get
            {
                if (Result != null) return Result.PersonResult?.Partnership;

                return OasiNonGainful.Partnership ?? OasiNonGainful.Family?.Partnership;
            }
        }

        /// <summary>
        /// The override value is assigned first, so SetOtherGender and ManagePensionsAndAssets
        /// already see the new partnership. The parent refresh runs after the using block has
        /// ended.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public PartnershipType? SelectedPartnershipOverridden
        {
            get => OasiNonGainful.Partnership;
            set
            {
                OasiNonGainful.Partnership = value;

                using (RecalcDelayed())
                {
                    PersonViewModel.SetOtherGender(PersonViewModel.GenderLeadingOverridden ?? PersonViewModel.GenderLeading, true);
                    BusinessRules.ManagePensionsAndAssets(OasiNonGainful);
                }

                OasiNonGainfulViewModelViewModel.RefreshViewProperties();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Exposes the calculation year of the business object.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public int Year
        {
            get => OasiNonGainful.Year;
            set
            {
                using (RecalcDelayed())
                {
                    // The entered year is passed through GetValidCalculationYear, so the stored
                    // value can differ from the one typed; pensions and assets are then adjusted
                    // for that year.
                    OasiNonGainful.Year = BusinessRules.GetValidCalculationYear(value);
                    BusinessRules.ManagePensionsAndAssets(OasiNonGainful);
                    RaisePropertyChangedForGroup(YEAR_GROUP);
                    RaisePropertyChanged();
                }

                OasiNonGainfulViewModelViewModel.RefreshViewProperties();
            }
        }
        
        /// <summary>
        /// True when a family is assigned through SetFamily or was already present on the business
        /// object.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public bool HasFamily => OasiNonGainful.Family != null;

        /// <summary>
        /// Created in Initialize; the one-item collections wrap the single child view model for
        /// list-based bindings.
        /// </summary>
        public PersonViewModel PersonViewModel { get; private set; }
        public ObservableCollection<PersonViewModel> PersonViewModels { get; private set; }

        public CalculationParametersViewModel CalculationParametersViewModel { get; private set; }
        public ObservableCollection<CalculationParametersViewModel> CalculationParametersViewModels { get; private set; }

        /// <summary>
        /// Read and written through ResultProperty; set by CalculationLogicResultChanged.
        /// </summary>
        public OasiNonGainfulResult Result
        {
            get => (OasiNonGainfulResult) GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        /// <summary>
        /// The new rate is stored before ValidateAdministrationCostRate runs, so validation sees
        /// the value just entered.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public decimal? AdministrationCostsRateLeadingOverridden
        {
            get => OasiNonGainful.AdministrationCostRateLeading;
            set
            {
                using (RecalcDelayed())
                {
                    OasiNonGainful.AdministrationCostRateLeading = value;
                    BusinessRules.ValidateAdministrationCostRate(OasiNonGainful);
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Always false for the leading person.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public bool IsAdministrationCostsRateLeadingOverridden => false;

        /// <summary>
        /// Same flow as the leading rate: store, validate, notify.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public decimal? AdministrationCostsRateSecondOverridden
        {
            get => OasiNonGainful.AdministrationCostRateSecond;
            set
            {
                using (RecalcDelayed())
                {
                    OasiNonGainful.AdministrationCostRateSecond = value;
                    BusinessRules.ValidateAdministrationCostRate(OasiNonGainful);
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Always false for the second person.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public bool IsAdministrationCostsRateSecondOverridden => false;

        /// <summary>
        /// Decided by the business rules on the current variant data.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public bool HasSecondPerson => BusinessRules.HasSecondPerson(OasiNonGainful);

        /// <summary>
        /// Belongs to both groups because the short description depends on inputs and is refreshed
        /// with results too.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string NameLeading => PersonDescriptionGenerator.GenerateShortPersonDescription(OasiNonGainful, true);

        [PropertyChangedGroup(VARIANT_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string NameSecond => PersonDescriptionGenerator.GenerateShortPersonDescription(OasiNonGainful, false);

        /// <summary>
        /// False while no result exists.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsWidowed => Result?.IsWidowed ?? false;

        /// <summary>
        /// Read from the parent, so it reflects all variants rather than this one.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsAnyWidowed => OasiNonGainfulViewModelViewModel.HasWidowedVariants;

        /// <summary>
        /// The first person counts as widowed only if the result is widowed and a decease date is
        /// entered for the leading person.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsFirstPersonWidowed => IsWidowed && CalculationParametersViewModel.DeceaseDateLeading.HasValue;

        /// <summary>
        /// Also requires a second person and a decease date for them.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsSecondPersonWidowed => IsWidowed && HasSecondPerson && CalculationParametersViewModel.DeceaseDateSecond.HasValue;

        /// <summary>
        /// Fund contribution values come from the per-person sub-results and are null while Result
        /// is null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? FakContributionRateLeading => Result?.FamilyCompensationFundContributionResultLeading.ContributionNonGainfulRate;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? FakContributionRateSecond => Result?.FamilyCompensationFundContributionResultSecond?.ContributionNonGainfulRate;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? FakContributionAmountLeading => Result?.FamilyCompensationFundContributionResultLeading.ContributionNonGainfulAmount;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? FakContributionAmountSecond => Result?.FamilyCompensationFundContributionResultSecond?.ContributionNonGainfulAmount;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AdministrationCostsRateLeading => Result?.AdministrationCostsRateLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AdministrationCostsRateSecond => Result?.AdministrationCostsRateSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AdministrationCostsLeading => Result?.AdministrationCostsLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AdministrationCostsSecond => Result?.AdministrationCostsSecond;

        /// <summary>
        /// The ?. on Result makes the whole chain null when there is no result yet.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAssetsLeading => Result?.RelevantAmountResult.RelevantAssetsLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAssetsSecond => Result?.RelevantAmountResult.RelevantAssetsSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantPensionsLeading => Result?.RelevantAmountResult.RelevantPensionsLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantPensionsSecond => Result?.RelevantAmountResult.RelevantPensionsSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAmountLeading => Result?.RelevantAmountResult.RelevantAmountLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAmountSecond => Result?.RelevantAmountResult.RelevantAmountSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MandatoryContributionLeading => Result?.RelevantAmountResult.MandatoryContributionLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MandatoryContributionSecond => Result?.RelevantAmountResult.MandatoryContributionSecond;

        /// <summary>
        /// Widowed values are null when either Result or its widowed sub-result is null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAssetsWidowedLeading => Result?.RelevantAmountWidowedResult?.RelevantAssetsLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAssetsWidowedSecond => Result?.RelevantAmountWidowedResult?.RelevantAssetsSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantPensionsWidowedLeading => Result?.RelevantAmountWidowedResult?.RelevantPensionsLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantPensionsWidowedSecond => Result?.RelevantAmountWidowedResult?.RelevantPensionsSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAmountWidowedLeading => Result?.RelevantAmountWidowedResult?.RelevantAmountLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantAmountWidowedSecond => Result?.RelevantAmountWidowedResult?.RelevantAmountSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MandatoryContributionWidowedLeading => Result?.RelevantAmountWidowedResult?.MandatoryContributionLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MandatoryContributionWidowedSecond => Result?.RelevantAmountWidowedResult?.MandatoryContributionSecond;

        /// <summary>
        /// Total mandatory contributions are read directly from the result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MandatoryContributionTotalLeading => Result?.MandatoryContributionTotalLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MandatoryContributionTotalSecond => Result?.MandatoryContributionTotalSecond;

        /// <summary>
        /// Null stays null, because multiplying a null decimal? gives null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? EligibleContributionLeading => Result?.EligibleContributionLeading * NEGATIVE_FACTOR;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? EligibleContributionSecond => Result?.EligibleContributionSecond * NEGATIVE_FACTOR;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetContributionLeading => Result?.NetContributionLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetContributionSecond => Result?.NetContributionSecond;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalContributionLeading => Result?.TotalContributionLeading;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalContributionSecond => Result?.TotalContributionSecond;

        /// <summary>
        /// Tooltip objects are rebuilt on each result notification and are null when no tooltip
        /// applies.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public object FakContributionResultLeadingTooltip => GetContributionResultTooltip(true);

        [PropertyChangedGroup(RESULT_GROUP)]
        public object FakContributionResultSecondTooltip => GetContributionResultTooltip(false);

        /// <summary>
        /// Chooses the leading or second sub-result and canton. It returns null when the result,
        /// its amount, or the generated description is missing or blank. Otherwise it builds an
        /// info tooltip with the localized title.
        /// </summary>
        private InfoTooltipContentViewModel GetContributionResultTooltip(bool isLeading)
        {
            var result = isLeading ? Result?.FamilyCompensationFundContributionResultLeading : Result?.FamilyCompensationFundContributionResultSecond;

            if (result?.ContributionNonGainfulAmount == null) return null;

            var canton = isLeading ? OasiNonGainful.CantonLeading : OasiNonGainful.CantonSecond;

            // The text is built from the sub-result's amounts and rate plus the year, canton and
            // language of this variant.
            var description = TaxWrapper.Instance.GetFamilyCompensationFundContributionTooltipText(
                result.ContributionNonGainfulAmount, result.ContributionNonGainfulRate, 
                result.MinimumContribution, result.NetContribution, result.RealOasiContributionAmount, 
                OasiNonGainful.Year, canton, language);

            if (string.IsNullOrWhiteSpace(description)) return null;

            var tooltipHeader = Resources.FakContributionResultTooltipTitle;

            return InfoTooltipObject.CreateTooltip(InfoTooltipStateType.OverwritableByStateFlags, tooltipHeader, description);
        }

        /// <summary>
        /// Shared data template used to render the info tooltip objects.
        /// </summary>
        public DataTemplate TooltipTemplate => InfoTooltipObject.GetDataTemplate();

        #endregion

        #region Properties

        /// <summary>
        /// Filled and emptied only by ManageAssets and ManagePensions, which dispose the old
        /// entries first.
        /// </summary>
        public ObservableCollection<AssetViewModel> AssetViewModels { get; } = new ObservableCollection<AssetViewModel>();
        public ObservableCollection<PensionViewModel> PensionViewModels { get; } = new ObservableCollection<PensionViewModel>();

        /// <summary>
        /// Filled once in Initialize with the localized partnership types.
        /// </summary>
        public List<EnumLocalized<PartnershipType>> AvailablePartnerships { get; } = new List<EnumLocalized<PartnershipType>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Parent and business object are assigned before Initialize, because
        /// InitializeDescriptions reads the parent's variant list and the child view models receive
        /// this instance. The result handler is attached before the first RecalcDelayed block, so a
        /// result produced there reaches it.
        /// </summary>
        public VariantViewModel(BusinessObject oasiNonGainful, OasiNonGainfulViewModel oasiNonGainfulViewModel)
        {
            OasiNonGainfulViewModelViewModel = oasiNonGainfulViewModel;
            OasiNonGainful = oasiNonGainful;
            language = LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture);

            calculationLogic = new OasiNonGainfulLogic(oasiNonGainful);
            calculationLogic.ResultChanged += CalculationLogicResultChanged;

            Initialize();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Callers wrap changes in a using block on the returned object, which the calculation
        /// logic provides for delayed recalculation.
        /// </summary>
        public DelayedCalculation<OasiNonGainfulResult> RecalcDelayed() => calculationLogic.RecalculateDelayed();

        /// <summary>
        /// Disposes and empties every child collection; PersonViewModels and
        /// CalculationParametersViewModels must already exist, which Initialize ensures.
        /// </summary>
        public void Dispose()
        {
            PersonViewModels.ForEach(vm => vm.Dispose());
            PersonViewModels.Clear();

            CalculationParametersViewModels.ForEach(vm => vm.Dispose());
            CalculationParametersViewModels.Clear();

            AssetViewModels.ForEach(vm => vm.Dispose());
            AssetViewModels.Clear();

            PensionViewModels.ForEach(vm => vm.Dispose());
            PensionViewModels.Clear();
        }

        /// <summary>
        /// Assigns the family, then resets overridden values that equal the family's values and
        /// refreshes the parent, all within one delayed-recalculation block.
        /// </summary>
        internal void SetFamily(Family family)
        {
            using (RecalcDelayed())
            {
                OasiNonGainful.Family = family;
                BusinessRules.ResetOverridenValuesEqualFamilyValues(OasiNonGainful);
                OasiNonGainfulViewModelViewModel.RefreshViewProperties();
            }
        }

        /// <summary>
        /// Builds the child view models and adjusts pensions and assets within one
        /// delayed-recalculation block.
        /// </summary>
        private void Initialize()
        {
            AvailablePartnerships.AddRange(new PartnershipTypeLocalizer().GetLocalizedEnumList());

            using (RecalcDelayed())
            {
                // Runs before the child view models are created, so they already see a description
                // on the business object.
                InitializeDescriptions();
                
                PersonViewModel = new PersonViewModel(this, OasiNonGainful);
                PersonViewModels = new ObservableCollection<PersonViewModel> { PersonViewModel };

                CalculationParametersViewModel = new CalculationParametersViewModel(this, OasiNonGainful);
                CalculationParametersViewModels = new ObservableCollection<CalculationParametersViewModel> { CalculationParametersViewModel };

                BusinessRules.ManagePensionsAndAssets(OasiNonGainful);
            }
        }

        /// <summary>
        /// Gives an unnamed variant the first numbered name not used by another variant. For
        /// example, if the format text yields "Variant 1" and "Variant 2" and both exist, it tries
        /// 1, 2, then 3 and stores "Variant 3".
        /// </summary>
        private void InitializeDescriptions()
        {
            const int defaultNameNumber = 1;

            // An existing description is kept as is.
            if (!string.IsNullOrEmpty(OasiNonGainful.Description)) return;

            var iteratorNumber = defaultNameNumber;
            string description;

            var resourceText = Resources.ViewVariantDescriptionText;

            // The match ignores case in the current culture; this instance is not yet in the
            // parent list, so only other variants are compared.
            do
                description = string.Format(CultureInfo.CurrentCulture, resourceText, iteratorNumber++);
            while (OasiNonGainfulViewModelViewModel.VariantViewModels.Any(a => string.Equals(a.VariantName, description, StringComparison.CurrentCultureIgnoreCase)));

            OasiNonGainful.Description = description;
        }

        /// <summary>
        /// Runs whenever the calculation logic reports new results. Storing Result comes first,
        /// because the asset and pension managers and all result-group getters read it.
        /// </summary>
        private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<OasiNonGainfulResult> e)
        {
            Result = e.Results;
            ResultChanged?.Invoke(this, new EventArgs());
            ManageAssets();
            ManagePensions();
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Rebuilds the asset view models only when their count differs from the number of asset
        /// results. A null Result compares unequal, then clears the list and returns.
        /// </summary>
        private void ManageAssets()
        {
            if (AssetViewModels.Count == Result?.AssetResults?.Count) return;

            AssetViewModels.ForEach(vm => vm.Dispose());
            AssetViewModels.Clear();

            if (Result == null) return;

            var index = 0;

            // Assets are ordered by the due date of their matching result; an asset without a
            // result is skipped.
            foreach (var asset in OasiNonGainful.Assets.OrderBy(a => Result?.AssetResults?.SingleOrDefault(ass => ass.AssetId == a.Id)?.DueDate))
            {
                // Skips an asset whose Id already has a view model, as happens with a repeated Id.
                if (AssetViewModels.All(ass => ass.Asset.Id != asset.Id))
                {
                    // More than one result with the same AssetId makes SingleOrDefault throw.
                    var assetResult = Result.AssetResults.SingleOrDefault(ass => ass.AssetId == asset.Id);
                    if (assetResult == null) continue;

                    AssetViewModels.Insert(index++, new AssetViewModel(this, asset, assetResult));
                }
                else
                    index++;
            }
        }

        /// <summary>
        /// Same rebuild rule as ManageAssets, keyed on the pension result count and ordered by each
        /// pension's result period start.
        /// </summary>
        private void ManagePensions()
        {
            if (PensionViewModels.Count == Result?.PensionResults?.Count) return;

            PensionViewModels.ForEach(vm => vm.Dispose());
            PensionViewModels.Clear();

            if (Result == null) return;

            var index = 0;

            foreach (var pension in OasiNonGainful.Pensions.OrderBy(a => Result?.PensionResults?.SingleOrDefault(pensionResult => pensionResult.PensionId == a.Id)?.PeriodStart))
            {
                // Adds a pension only if no view model with the same Id is already in the list.
                if (PensionViewModels.All(pens => pens.Pension.Id != pension.Id))
                {
                    var pensionResult = Result.PensionResults.SingleOrDefault(pens => pens.PensionId == pension.Id);
                    if (pensionResult == null) continue;

                    PensionViewModels.Insert(index++, new PensionViewModel(this, pension, pensionResult));
                }
                else
                    index++;
            }
        }

        /// <summary>
        /// Raises both property groups, then passes the refresh on to the person and calculation
        /// parameter view models.
        /// </summary>
        internal void RefreshViewProperties()
        {
            RaisePropertyChangedForGroup(VARIANT_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
            PersonViewModel.RefreshViewProperties();
            CalculationParametersViewModel.RefreshViewProperties();
        }

        #endregion
    }
}
