/*
 * Backs the first-pillar (OASI) detail page of one person in a provision variant. It reads and
 * writes the FirstPillarDetails and OasiCalculationMethodType of both the leading and the second
 * provision. When VariantViewModel.Result changes, VariantResultsChanged copies the first-pillar
 * results into dependency properties and builds month-by-month pension timelines, then raises the
 * RESULT_GROUP and FIRST_PILLAR_GROUP properties so bindings reread them. Choosing a calculation
 * method rebuilds the child view models, disposing the old ones first. CreateAndInitializeDetails
 * sets up this page and the other person's page, ResetDetail clears both, and Dispose removes the
 * result subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar.CalculationType;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar
{
    using FirstPillar = LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

    /// <summary>
    /// Serves the person of parent, yet edits the first-pillar data of both provisions of the
    /// variant. It finds the other person's page by searching parent.Parent.PersonEditVms for the
    /// PersonEditVm whose IsLeading differs from parent.IsLeading.
    /// </summary>
    public class DetailVmFirstPillar : DetailVm
    {
        /// <summary>
        /// Owning person editor; its IsLeading decides which person's details Refresh checks, and
        /// its Parent gives access to every person editor of the variant.
        /// </summary>
        private readonly PersonEditVm parent;
        /// <summary>
        /// Group names used by PropertyChangedGroup; RaisePropertyChangedForGroup with one of them
        /// raises change notifications for every property tagged with it.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        private const string FIRST_PILLAR_GROUP = "FirstPillarDetails";

        /// <summary>
        /// Cached references to the model's FirstPillarDetails objects; setters write through them,
        /// so they must be reassigned whenever the model objects are replaced, as InitializeDetails
        /// and ResetFirstPillarDetails do.
        /// </summary>
        private FirstPillar.FirstPillarDetails firstPillarDetailsLeading;
        private FirstPillar.FirstPillarDetails firstPillarDetailsSecond;

        private readonly bool isLeading;
        private readonly OasiCalculationMethodTypeLocalizer calculationMethodTypeLocalizer = new OasiCalculationMethodTypeLocalizer();
        /// <summary>
        /// Filled by InitializeDetails from the localizer; exposed as is through
        /// CalculationMethodTypeLocalizedCollection.
        /// </summary>
        private readonly List<EnumLocalized<FirstPillar.ProvisionOasiCalculationMethodType>> calculationMethodTypeLocalizedCollection = new List<EnumLocalized<FirstPillar.ProvisionOasiCalculationMethodType>>();

        public override PillarType Pillar { get; } = PillarType.FirstPillar;

        /// <summary>
        /// SelectedOasiCalculationMethodTypeChanged clears this collection and adds a single item
        /// when an average, minimal or maximal income method is chosen.
        /// </summary>
        public ObservableCollection<SimplifiedCalculationViewModel> SimplifiedCalculations { get; } = new ObservableCollection<SimplifiedCalculationViewModel>();

        /// <summary>
        /// Holds the individual-account view model when the IndividualAccount method is chosen; the
        /// retirement-age setters ask its items to rearrange after an age change.
        /// </summary>
        public ObservableCollection<IndividualAccountViewModel> IKCalculations { get; } = new ObservableCollection<IndividualAccountViewModel>();

        /// <summary>
        /// Timelines rebuilt by VariantResultsChanged from the event results; the Leading and
        /// Second collections get disability and death entries for their person.
        /// </summary>
        public ObservableCollection<PensionItemViewModel> DetailPensionsLeadingEarningDisability { get; } = new ObservableCollection<PensionItemViewModel>();

        public ObservableCollection<PensionItemViewModel> DetailPensionsSecondEarningDisability { get; } = new ObservableCollection<PensionItemViewModel>();

        public ObservableCollection<PensionItemViewModel> DetailPensionsLeadingDeath { get; } = new ObservableCollection<PensionItemViewModel>();

        public ObservableCollection<PensionItemViewModel> DetailPensionsSecondDeath { get; } = new ObservableCollection<PensionItemViewModel>();

        /// <summary>
        /// Only the leading person's event results fill the retirement timeline.
        /// </summary>
        public ObservableCollection<PensionItemViewModel> DetailPensionsRetirement { get; } = new ObservableCollection<PensionItemViewModel>();

        public DetailVmFirstPillar(PersonEditVm parent, VariantViewModel variantViewModel, ProvisionViewModel provisionViewModel, bool isLeading)
            : base(provisionViewModel, DetailContentType.FirstPillar)
        {
            // The assignments and the subscription run inside the RecalcDelayed scope, which is
            // disposed when the block ends.
            using (this.RecalcDelayed())
            {
                this.parent = parent;
                this.VariantViewModel = variantViewModel ?? throw new ArgumentNullException(nameof(variantViewModel));
                this.firstPillarDetailsLeading = this.VariantViewModel.ProvisionVariant.ProvisionLeading.FirstPillarDetails;
                // The second details may be null when the variant has no second provision; the
                // leading provision is dereferenced without a check and must exist.
                this.firstPillarDetailsSecond = this.VariantViewModel.ProvisionVariant?.ProvisionSecond?.FirstPillarDetails;
                SubscribeEvents();
            }

            this.isLeading = isLeading;
        }

        public override ImageSource NavigationImage
        {
            get
            {
                return Icons.IconProvisionAnalysisFirstPillar;
            }
        }

        /// <summary>
        /// Looks only at the leading person's details, even on the second person's page.
        /// </summary>
        public override bool HasDetails => this.firstPillarDetailsLeading != null;

        /// <summary>
        /// Drops the calculation view models when the details for this page's own person are
        /// missing, for example after ResetFirstPillarDetails set them to null; it does not rebuild
        /// anything.
        /// </summary>
        public override void Refresh()
        {
            if (this.parent.IsLeading && this.firstPillarDetailsLeading == null)
            {
                ClearCollections();
            }

            if (!this.parent.IsLeading && this.firstPillarDetailsSecond == null)
            {
                ClearCollections();
            }
        }

        public override string Title => Properties.Resources.DetailFirstPillarTitle;

        public VariantViewModel VariantViewModel { get; }

        /// <summary>
        /// Returns the same list instance held in the field, so the refill in InitializeDetails is
        /// visible through it without a new assignment.
        /// </summary>
        public IList<EnumLocalized<FirstPillar.ProvisionOasiCalculationMethodType>> CalculationMethodTypeLocalizedCollection
        {
            get
            {
                return this.calculationMethodTypeLocalizedCollection;
            }
        }

        /// <summary>
        /// Registered under the name PropertyHelper takes from the ResultLeading expression, with
        /// null as default; set only by VariantResultsChanged.
        /// </summary>
        public static readonly DependencyProperty ResultLeadingProperty =
                DependencyProperty.Register(PropertyHelper<DetailVmFirstPillar>.GetPropertyName(p => p.ResultLeading), typeof(FirstPillarDetailResult), typeof(DetailVmFirstPillar), new PropertyMetadata(null));

        public FirstPillarDetailResult ResultLeading
        {
            get { return (FirstPillarDetailResult)GetValue(ResultLeadingProperty); }
            set { SetValue(ResultLeadingProperty, value); }
        }

        public static readonly DependencyProperty ResultSecondProperty =
                DependencyProperty.Register(PropertyHelper<DetailVmFirstPillar>.GetPropertyName(p => p.ResultSecond), typeof(FirstPillarDetailResult), typeof(DetailVmFirstPillar), new PropertyMetadata(null));

        public FirstPillarDetailResult ResultSecond
        {
            get { return (FirstPillarDetailResult)GetValue(ResultSecondProperty); }
            set { SetValue(ResultSecondProperty, value); }
        }

        /// <summary>
        /// Holds the leading person's retirement pensions sorted by StartDate; the retirement
        /// getters below rely on that order when they pick the first or last match.
        /// </summary>
        public static readonly DependencyProperty ResultRetirmentPensionsLeadingProperty =
                DependencyProperty.Register(PropertyHelper<DetailVmFirstPillar>.GetPropertyName(p => p.ResultRetirementPensionsLeading), typeof(List<RetirementPension>), typeof(DetailVmFirstPillar), new PropertyMetadata());

        public List<RetirementPension> ResultRetirementPensionsLeading
        {
            get { return (List<RetirementPension>)GetValue(ResultRetirmentPensionsLeadingProperty); }
            set { SetValue(ResultRetirmentPensionsLeadingProperty, value); }
        }

        public static readonly DependencyProperty ResultRetirmentPensionsSecondProperty =
                DependencyProperty.Register(PropertyHelper<DetailVmFirstPillar>.GetPropertyName(p => p.ResultRetirementPensionsSecond), typeof(List<RetirementPension>), typeof(DetailVmFirstPillar), new PropertyMetadata());

        public List<RetirementPension> ResultRetirementPensionsSecond
        {
            get { return (List<RetirementPension>)GetValue(ResultRetirmentPensionsSecondProperty); }
            set { SetValue(ResultRetirmentPensionsSecondProperty, value); }
        }

        /// <summary>
        /// All RESULT_GROUP getters only read the result properties, so they change only when
        /// VariantResultsChanged raises the group.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? BasePensionRisk
        {
            get
            {
                return ResultLeading?.BasePensionRisk;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? BasePensionRetirement
        {
            get
            {
                // Earliest pension not paid for the spouse, because the list is sorted by
                // StartDate; null when there are no results.
                return ResultRetirementPensionsLeading?.FirstOrDefault(i => !i.ForSpouse)?.BasePension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? BasePensionRiskSecond
        {
            get
            {
                return ResultSecond?.BasePensionRisk;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? BasePensionRetirementSecond
        {
            get
            {
                // SingleParent and SpousesBelow45Above50 read the Divorced pension of the second
                // person; every other partnership reads the Single one.
                var pensionType = this.VariantViewModel.SelectedPartnership == PartnershipType.SingleParent
                                  || this.VariantViewModel.SelectedPartnership == PartnershipType.SpousesBelow45Above50
                                      ? RetirementPensionType.Divorced
                                      : RetirementPensionType.Single;
                return ResultRetirementPensionsSecond?.FirstOrDefault(p => p.PensionType == pensionType && !p.ForSpouse)?.BasePension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityPension
        {
            get
            {
                return ResultLeading?.DisabilityPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityChildrenPension
        {
            get
            {
                return ResultLeading?.DisabilityChildrenPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? SurvivorsPension
        {
            get
            {
                return ResultLeading?.SurvivorsPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OrphansPension
        {
            get
            {
                return ResultLeading?.OrphansPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionSingle
        {
            get
            {
                // Single pensions not paid for the spouse, in StartDate order. With two entries
                // sharing one StartDate the getter returns null, since neither can be shown alone.
                // For example, entries starting on the same date with 1200 and 1800 give null,
                // while entries on different dates give the earlier one's 1200.
                var pension = ResultRetirementPensionsLeading?.Where(p => p.PensionType == RetirementPensionType.Single && !p.ForSpouse);
                var pensionItem = pension?.FirstOrDefault();
                var secondPensionItem = pension?.LastOrDefault();

                // A null sequence makes the lifted comparison false, so the method falls through
                // and returns null through pensionItem.
                if (pension?.Count() > 1 && pensionItem.StartDate == secondPensionItem.StartDate)
                {
                    return null;
                }

                return pensionItem?.Pension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionSingleSecond
        {
            get
            {
                var pension = ResultRetirementPensionsSecond?.Where(p => p.PensionType == RetirementPensionType.Single && !p.ForSpouse);
                var pensionItem = pension?.FirstOrDefault();
                var secondPensionItem = pension?.LastOrDefault();

                if (pension?.Count() > 1 && pensionItem.StartDate == secondPensionItem.StartDate)
                {
                    return null;
                }

                return pensionItem?.Pension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionBothSecond
        {
            get
            {
                // Last Divorced entry, which after the StartDate sort is the latest-starting one.
                return ResultRetirementPensionsSecond?.Where(p => p.PensionType == RetirementPensionType.Divorced && !p.ForSpouse).LastOrDefault()?.Pension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionBoth
        {
            get
            {
                return ResultRetirementPensionsLeading?.Where(p => p.PensionType == RetirementPensionType.Divorced && !p.ForSpouse).LastOrDefault()?.Pension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityPensionSecond
        {
            get
            {
                return ResultSecond?.DisabilityPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityChildrenPensionSecond
        {
            get
            {
                return ResultSecond?.DisabilityChildrenPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? SurvivorsPensionSecond
        {
            get
            {
                return ResultSecond?.SurvivorsPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OrphansPensionSecond
        {
            get
            {
                return ResultSecond?.OrphansPension;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? RetirementAge
        {
            get
            {
                return ResultLeading?.RetirementAge;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? RetirementMonth
        {
            get
            {
                return ResultLeading?.RetirementMonth;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? RetirementMonthSecond
        {
            get
            {
                return ResultSecond?.RetirementMonth;
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public int? RetirementAgeOverridden
        {
            get
            {
                return this.firstPillarDetailsLeading?.RetirementAge;
            }
            set
            {
                // Changing the retirement age affects values that depend on retirement dates, so
                // validation and the reordering of individual-account items run inside one delayed
                // recalculation.
                using (RecalcDelayed())
                {
                    this.firstPillarDetailsLeading.RetirementAge = value;
                    BusinessRules.ValidateValuesAffectedByRetirementDates(VariantViewModel.ProvisionVariant);
                    BusinessRules.ValidateIndividualAccountValuesAffectedByRegularRetirementDate(VariantViewModel.ProvisionVariant);
                    // Every individual-account item is rearranged here; the second person's age
                    // setter rearranges only the first item.
                    IKCalculations?.ForEach(item =>
                    {
                        item.RearrangeIkItems();
                    });

                    // Clearing the age also clears an overridden month. The month setter then sees
                    // the age already null and stops, so the two setters do not recurse endlessly.
                    if (value == null && IsRetirementMonthOverridden)
                    {
                        RetirementMonthOverridden = null;
                    }

                    // Both the age and the month, with their override flags, are raised, since the
                    // nested assignment above may have changed the month.
                    RaisePropertyChanged(nameof(RetirementAgeOverridden));
                    RaisePropertyChanged(() => IsRetirementAgeOverridden);
                    RaisePropertyChanged(() => RetirementMonthOverridden);
                    RaisePropertyChanged(() => IsRetirementMonthOverridden);
                }
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public int? RetirementMonthOverridden
        {
            get
            {
                return this.firstPillarDetailsLeading?.RetirementMonth;
            }
            set
            {
                using (RecalcDelayed())
                {
                    this.firstPillarDetailsLeading.RetirementMonth = value;
                    BusinessRules.ValidateValuesAffectedByRetirementDates(VariantViewModel.ProvisionVariant);

                    // Mirrors the age setter: clearing the month clears the age. The nested age
                    // setter then finds the month already null and does not call back.
                    if (value == null && IsRetirementAgeOverridden)
                    {
                        RetirementAgeOverridden = null;
                    }

                    RaisePropertyChanged(nameof(RetirementMonthOverridden));
                    RaisePropertyChanged(() => IsRetirementMonthOverridden);
                    RaisePropertyChanged(() => RetirementAgeOverridden);
                    RaisePropertyChanged(() => IsRetirementAgeOverridden);
                }
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public int? RetirementMonthSecondOverridden
        {
            get
            {
                return this.firstPillarDetailsSecond?.RetirementMonth;
            }
            set
            {
                using (RecalcDelayed())
                {
                    this.firstPillarDetailsSecond.RetirementMonth = value;
                    BusinessRules.ValidateValuesAffectedByRetirementDates(VariantViewModel.ProvisionVariant);

                    // Clearing the second person's month clears their overridden age; the age
                    // setter then sees the month is null and stops.
                    if (value == null && IsRetirementAgeSecondOverridden)
                    {
                        RetirementAgeSecondOverridden = null;
                    }

                    RaisePropertyChanged(nameof(RetirementMonthSecondOverridden));
                    RaisePropertyChanged(() => IsRetirementAgeSecondOverridden);
                }
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public bool IsRetirementAgeOverridden => this.firstPillarDetailsLeading?.RetirementAge != null;

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public bool IsRetirementMonthOverridden => this.firstPillarDetailsLeading?.RetirementMonth != null;

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public bool IsRetirementMonthSecondOverridden => this.firstPillarDetailsSecond?.RetirementMonth != null;

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? RetirementAgeSecond
        {
            get
            {
                return ResultSecond?.RetirementAge;
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public int? RetirementAgeSecondOverridden
        {
            get
            {
                return this.firstPillarDetailsSecond?.RetirementAge;
            }
            set
            {
                using (RecalcDelayed())
                {
                    this.firstPillarDetailsSecond.RetirementAge = value;
                    BusinessRules.ValidateValuesAffectedByRetirementDates(VariantViewModel.ProvisionVariant);
                    BusinessRules.ValidateIndividualAccountValuesAffectedByRegularRetirementDate(VariantViewModel.ProvisionVariant);
                    // Only the first individual-account item is rearranged; an empty collection is
                    // skipped through the null-conditional calls.
                    IKCalculations?.FirstOrDefault()?.RearrangeIkItems();

                    if (value == null && IsRetirementMonthSecondOverridden)
                    {
                        RetirementMonthSecondOverridden = null;
                    }

                    RaisePropertyChanged(nameof(RetirementAgeSecondOverridden));
                    RaisePropertyChanged(() => IsRetirementAgeSecondOverridden);
                }
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public bool IsRetirementAgeSecondOverridden => this.firstPillarDetailsSecond?.RetirementAge != null;

        private bool isSecondPersonRequired;

        /// <summary>
        /// Set by InitializeDetails; SelectedOasiCalculationMethodTypeChanged and SetBenefitResults
        /// read it to decide whether the second provision is written and whether the second birth
        /// date is used.
        /// </summary>
        public bool IsSecondPersonRequired
        {
            get
            {
                return this.isSecondPersonRequired;
            }

            set
            {
                this.isSecondPersonRequired = value;
                RaisePropertyChanged(nameof(IsSecondPersonRequired));
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public FirstPillar.ProvisionOasiCalculationMethodType SelectedOasiCalculationMethodTypeLeading
        {
            get
            {
                return VariantViewModel.ProvisionVariant.ProvisionLeading.OasiCalculationMethodType;
            }

            // Assigning the current value still runs SelectedOasiCalculationMethodTypeChanged,
            // which is how InitializeDetails rebuilds the child view models.
            set
            {
                using (this.RecalcDelayed())
                {
                    SelectedOasiCalculationMethodTypeChanged(value, true);
                }
            }
        }

        [PropertyChangedGroup(FIRST_PILLAR_GROUP)]
        public FirstPillar.ProvisionOasiCalculationMethodType? SelectedOasiCalculationMethodTypeSecond
        {
            get
            {
                return VariantViewModel.ProvisionVariant.ProvisionSecond?.OasiCalculationMethodType;
            }

            set
            {
                using (this.RecalcDelayed())
                {
                    // The value must not be null: Nullable.Value throws InvalidOperationException
                    // on null.
                    SelectedOasiCalculationMethodTypeChanged(value.Value, false);
                }
            }
        }

        private bool isOasiCalculationMethodTypeExpanded;

        public bool IsOasiCalculationMethodTypeExpanded
        {
            get
            {
                return this.isOasiCalculationMethodTypeExpanded;
            }

            set
            {
                this.isOasiCalculationMethodTypeExpanded = value;
                RaisePropertyChanged(nameof(IsOasiCalculationMethodTypeExpanded));
            }
        }

        /// <summary>
        /// True as soon as any provision view model of the variant has income values active.
        /// </summary>
        public bool IncomeValuesActive =>
            VariantViewModel.ProvisionViewModels.Any(provisionViewModel => provisionViewModel.IsIncomeValuesActive);

        public string NameLeading
        {
            get
            {
                // SingleOrDefault throws InvalidOperationException if more than one person editor
                // matches, so at most one may be leading and at most one not leading.
                return parent.Parent.PersonEditVms.SingleOrDefault(p => p.IsLeading)?.Name;
            }
        }

        public string NameSecond
        {
            get
            {
                return parent.Parent.PersonEditVms.SingleOrDefault(p => !p.IsLeading)?.Name;
            }
        }

        /// <summary>
        /// Initializes this page first and then the other person's first-pillar page, so both pages
        /// match the data that CommonLogic may have just created.
        /// </summary>
        public override void CreateAndInitializeDetails()
        {
            InitializeDetails();

            // The counterpart is the person editor whose IsLeading is the opposite of this page's
            // parent; without one there is nothing more to initialize.
            var personEditVm = parent.Parent.PersonEditVms.SingleOrDefault(pvm => pvm.IsLeading == !parent.IsLeading);
            if (personEditVm == null)
            {
                return;
            }

            var detailVmFirstPillar = personEditVm.DetailVms.OfType<DetailVmFirstPillar>().SingleOrDefault();
            detailVmFirstPillar?.InitializeDetails();
        }

        /// <summary>
        /// Must run before the page is used: it makes sure simplified data exists, reloads the
        /// cached details, fills the method list and rebuilds the calculation view models.
        /// </summary>
        private void InitializeDetails()
        {
            // Refresh runs against the cached details from before this call, so a page whose
            // details were reset loses its old calculation view models here.
            Refresh();

            var provisionLeading = this.VariantViewModel.ProvisionVariant.ProvisionLeading;
            // Re-reads FirstPillarDetails after the call, since the cached reference may be null
            // or stale once the data has been created.
            CommonLogic.CreateAndInitializeOasiSimplifiedDataIfRequired(provisionLeading);
            this.firstPillarDetailsLeading = provisionLeading.FirstPillarDetails;

            var isSecondPersonRequired = ProvisionAnalysisCalculator.IsSecondPersonRequired(this.VariantViewModel.ProvisionVariant.Family.Partnership);
            // The second provision is set up only when it exists and the partnership needs a
            // second person; otherwise the cached second details keep their previous value.
            if (this.VariantViewModel.ProvisionVariant?.ProvisionSecond != null && isSecondPersonRequired)
            {
                var provisionSecond = this.VariantViewModel.ProvisionVariant.ProvisionSecond;
                CommonLogic.CreateAndInitializeOasiSimplifiedDataIfRequired(provisionSecond);
                this.firstPillarDetailsSecond = provisionSecond.FirstPillarDetails;
            }

            // Clearing first keeps repeated initialization from adding the localized entries
            // twice.
            this.calculationMethodTypeLocalizedCollection.Clear();
            this.calculationMethodTypeLocalizedCollection.AddRange(this.calculationMethodTypeLocalizer.GetLocalizedEnumList());

            // Must be set before the selected methods below, because
            // SelectedOasiCalculationMethodTypeChanged reads it to decide whether to write the
            // second provision.
            IsSecondPersonRequired = isSecondPersonRequired;
            // Writing the current values back starts a full rebuild of SimplifiedCalculations or
            // IKCalculations for the chosen method.
            SelectedOasiCalculationMethodTypeLeading = this.VariantViewModel.ProvisionVariant.ProvisionLeading.OasiCalculationMethodType;

            if (IsSecondPersonRequired)
            {
                SelectedOasiCalculationMethodTypeSecond = this.VariantViewModel.ProvisionVariant.ProvisionSecond.OasiCalculationMethodType;
            }
        }

        /// <summary>
        /// Clears the model and the cached copy together, so later getters return null and Refresh
        /// sees the missing details; the second person is cleared only when required.
        /// </summary>
        public void ResetFirstPillarDetails()
        {
            this.VariantViewModel.ProvisionVariant.ProvisionLeading.FirstPillarDetails = null;
            this.firstPillarDetailsLeading = null;

            if (IsSecondPersonRequired)
            {
                this.VariantViewModel.ProvisionVariant.ProvisionSecond.FirstPillarDetails = null;
                this.firstPillarDetailsSecond = null;
            }
        }

        /// <summary>
        /// Both methods go back to AverageIncome, and the details of both people are dropped.
        /// All detail pages are then refreshed inside one delayed recalculation.
        /// </summary>
        public override void ResetDetail()
        {
            using (this.RecalcDelayed())
            {
                this.VariantViewModel.ProvisionVariant.ProvisionLeading.OasiCalculationMethodType = FirstPillar.ProvisionOasiCalculationMethodType.AverageIncome;
                var provisionSecond = this.VariantViewModel.ProvisionVariant.ProvisionSecond;
                if (provisionSecond != null)
                {
                    provisionSecond.OasiCalculationMethodType = FirstPillar.ProvisionOasiCalculationMethodType.AverageIncome;
                }

                ResetFirstPillarDetails();

                // The other person's page has to be reset too. If there is no counterpart or no
                // first-pillar page on it, the method returns here and the refresh loop below does
                // not run; the RecalcDelayed scope is still disposed.
                var personEditVm = parent.Parent.PersonEditVms.SingleOrDefault(pvm => pvm.IsLeading == !this.parent.IsLeading);
                if (personEditVm == null)
                {
                    return;
                }

                var detailVmFirstPillar = personEditVm.DetailVms.OfType<DetailVmFirstPillar>().SingleOrDefault();
                if (detailVmFirstPillar == null)
                {
                    return;
                }

                detailVmFirstPillar.ResetFirstPillarDetails();

                // Every detail page of every person is refreshed, which clears the calculation
                // view models of the first-pillar pages whose details are now null.
                this.parent.Parent.PersonEditVms.ForEach(pe =>
                {
                    pe.DetailVms.ForEach(dv => dv.Refresh());
                });
            }
        }

        /// <summary>
        /// The descriptor keeps a reference to the handler on the shared VariantViewModel, so
        /// Dispose must remove it through UnubscribeEvents.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .AddValueChanged(this.VariantViewModel, VariantResultsChanged);
        }

        /// <summary>
        /// Must get the same property, target and handler that SubscribeEvents used, otherwise the
        /// handler stays attached.
        /// </summary>
        private void UnubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .RemoveValueChanged(this.VariantViewModel, VariantResultsChanged);
        }

        /// <summary>
        /// Runs on every change of VariantViewModel.Result; a null result clears every result
        /// property and timeline.
        /// </summary>
        private void VariantResultsChanged(object sender, EventArgs e)
        {
            this.ResultLeading = this.VariantViewModel.Result?.ProvisionLeadingResult.FirstPillarDetailResult;
            this.ResultSecond = this.VariantViewModel.Result?.ProvisionSecondResult?.FirstPillarDetailResult;

            // Sorting by StartDate here is what lets the retirement getters use FirstOrDefault for
            // the earliest entry and LastOrDefault for the latest.
            this.ResultRetirementPensionsLeading = this.ResultLeading?.RetirementPensions?.OrderBy(p => p.StartDate).ToList();
            this.ResultRetirementPensionsSecond = this.ResultSecond?.RetirementPensions?.OrderBy(p => p.StartDate).ToList();

            // All five timelines are emptied first, because SetBenefitResults only appends and
            // skips a person with no results.
            this.DetailPensionsLeadingEarningDisability.Clear();
            this.DetailPensionsLeadingDeath.Clear();
            this.DetailPensionsRetirement.Clear();
            this.DetailPensionsSecondEarningDisability.Clear();
            this.DetailPensionsSecondDeath.Clear();

            // Each call fills the collections of one person; the second call does nothing when
            // there is no second result.
            SetBenefitResults(this.VariantViewModel.Result?.EndDateOfAnalysis, this.VariantViewModel.Result?.ProvisionLeadingResult?.EventResults, true);
            SetBenefitResults(this.VariantViewModel.Result?.EndDateOfAnalysis, this.VariantViewModel.Result?.ProvisionSecondResult?.EventResults, false);

            RaisePropertyChanged(() => this.IncomeValuesActive);
            // Raising both groups refreshes the result getters and the override getters that
            // depend on the new data.
            RaisePropertyChangedForGroup(RESULT_GROUP);
            RaisePropertyChangedForGroup(FIRST_PILLAR_GROUP);
        }

        /// <summary>
        /// Does nothing unless both the event results and the end date are present; the leading
        /// person must then have a date of birth, since Value throws on null.
        /// </summary>
        private void SetBenefitResults(DateTime? endDateOfAnalysis, ICollection<EventResult> eventResults, bool isLeading)
        {
            if (eventResults != null && endDateOfAnalysis != null)
            {
                var dateOfBirthLeading = this.VariantViewModel.ProvisionVariant.Family.PersonLeading.DateOfBirth.Value;
                // The second date of birth is passed only when a second person is required,
                // otherwise null.
                var dateOfBirthSecond = !this.IsSecondPersonRequired ? null : this.VariantViewModel.ProvisionVariant.Family.PersonSecond?.DateOfBirth;
                var detailPensionsEarningDisability = this.GetBBenefitDefinitionResults(EventType.DisabilityIllness, endDateOfAnalysis.Value, eventResults, dateOfBirthLeading, dateOfBirthSecond);
                var detailPensionsDeath = this.GetBBenefitDefinitionResults(EventType.DeathIllness, endDateOfAnalysis.Value, eventResults, dateOfBirthLeading, dateOfBirthSecond);

                if (isLeading)
                {
                    // A retirement timeline is built only for the leading person; the second
                    // person's retirement event results are not read here.
                    var detailPensionsRetirement = this.GetBBenefitDefinitionResults(EventType.Retirement, endDateOfAnalysis.Value, eventResults, dateOfBirthLeading, dateOfBirthSecond);

                    this.DetailPensionsLeadingEarningDisability.AddRange(detailPensionsEarningDisability);
                    this.DetailPensionsLeadingDeath.AddRange(detailPensionsDeath);
                    this.DetailPensionsRetirement.AddRange(detailPensionsRetirement);
                }
                else
                {
                    this.DetailPensionsSecondEarningDisability.AddRange(detailPensionsEarningDisability);
                    this.DetailPensionsSecondDeath.AddRange(detailPensionsDeath);
                }
            }
        }

        /// <summary>
        /// Builds a timeline of first-pillar benefits for one event type, sampled monthly from the
        /// earliest benefit start until endDateOfAnalysis, keeping one entry each time the summed
        /// base amount changes. For example, a benefit of 1000 from January plus 500 more from
        /// April gives two entries: January at 1000 and April at 1500.
        /// </summary>
        private Collection<PensionItemViewModel> GetBBenefitDefinitionResults(EventType eventType, DateTime endDateOfAnalysis, ICollection<EventResult> eventResults, DateTime dateOfBirthLeading, DateTime? dateOfBirthSecond)
        {
            var detailPensions = new Collection<PensionItemViewModel>();
            // SingleOrDefault throws if the event type appears more than once; a missing event
            // type or an empty benefit list yields an empty collection.
            var eventResult = eventResults.SingleOrDefault(evr => evr.EventType == eventType);
            if (eventResult?.BenefitDefinitionResults != null && eventResult.BenefitDefinitionResults.Any())
            {
                // The start is the earliest benefit of any pillar, while only first-pillar
                // benefits are summed below, so the first months may total zero.
                var currentDate = eventResult.BenefitDefinitionResults.Min(m => m.StartDate);
                // Starting from zero means months whose total is zero add no entry until an amount
                // appears; a later drop back to zero is recorded as a new entry.
                var previousBaseAmount = 0m;

                while (currentDate < endDateOfAnalysis)
                {
                    // A benefit counts in a month if it started on or before the sampled date and
                    // has no end or ends on or after it.
                    var relevantBenefitDefinitionResults = eventResult.BenefitDefinitionResults
                        .Where(p => p.PillarType == PillarType.FirstPillar && p.StartDate <= currentDate && (p.EndDate == null || p.EndDate >= currentDate)).ToList();

                    var baseAmount = relevantBenefitDefinitionResults.Sum(ri => ri.BaseAmount);

                    if (baseAmount != previousBaseAmount)
                    {
                        detailPensions.Add(new PensionItemViewModel(currentDate, this.VariantViewModel.ProvisionVariant, relevantBenefitDefinitionResults, dateOfBirthLeading, dateOfBirthSecond));
                        previousBaseAmount = baseAmount;
                    }

                    // AddMonths clamps to the month's last day, so a start on the 31st moves to
                    // the 28th or 29th in February and stays on that day afterwards.
                    currentDate = currentDate.AddMonths(1);
                }
            }

            return detailPensions;
        }

        /// <summary>
        /// Shared by both method setters: CommonLogic works out the pair of methods from the new
        /// value and which person chose it, both provisions are updated, and the child view models
        /// are rebuilt for this page's method.
        /// </summary>
        private void SelectedOasiCalculationMethodTypeChanged(FirstPillar.ProvisionOasiCalculationMethodType value, bool forLeading)
        {
            var provisionVariant = this.VariantViewModel.ProvisionVariant;

            var (selectedTypeLeading, selectedTypeSecond) = CommonLogic.GetOasiCalculationMethods(provisionVariant, value, forLeading);

            provisionVariant.ProvisionLeading.OasiCalculationMethodType = selectedTypeLeading;

            // When a second person is required, selectedTypeSecond must have a value, or Value
            // throws.
            if (IsSecondPersonRequired)
            {
                provisionVariant.ProvisionSecond.OasiCalculationMethodType = selectedTypeSecond.Value;
            }

            // The conditional operator binds more loosely than ??, so the second person's choice
            // falls back to the leading method when it is null.
            var selectedType = forLeading ? selectedTypeLeading : selectedTypeSecond ?? selectedTypeLeading;

            // Old child view models are disposed and removed before the new one is added, so at
            // most one calculation view model exists afterwards.
            ClearCollections();

            switch (selectedType)
            {
                case FirstPillar.ProvisionOasiCalculationMethodType.AverageIncome:
                case FirstPillar.ProvisionOasiCalculationMethodType.MinimalIncome:
                case FirstPillar.ProvisionOasiCalculationMethodType.MaximalIncome:
                    SimplifiedCalculations.Add(new SimplifiedCalculationViewModel(this));
                    break;
                case FirstPillar.ProvisionOasiCalculationMethodType.IndividualAccount:
                    IKCalculations.Add(new IndividualAccountViewModel(this));
                    break;
                case FirstPillar.ProvisionOasiCalculationMethodType.None:
                    break;
                // Any method value not listed above throws, after the collections have already
                // been cleared.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            RaisePropertyChangedForGroup(FIRST_PILLAR_GROUP);
        }

        /// <summary>
        /// Unsubscribes and disposes the children but leaves the collections filled.
        /// </summary>
        public override void Dispose()
        {
            UnubscribeEvents();
            DisposeRelatedItems();
        }

        /// <summary>
        /// Disposal runs before the clear, while the items can still be reached through the
        /// collections.
        /// </summary>
        private void ClearCollections()
        {
            DisposeRelatedItems();
            SimplifiedCalculations.Clear();
            IKCalculations.Clear();
        }

        /// <summary>
        /// Each simplified calculation is disposed together with every contribution view model it
        /// holds, and each individual-account view model is disposed.
        /// </summary>
        private void DisposeRelatedItems()
        {
            foreach (var simplifiedCalculation in SimplifiedCalculations)
            {
                simplifiedCalculation.Dispose();
                foreach (var contributionViewModel in simplifiedCalculation.ContributionViewModels)
                {
                    contributionViewModel.Dispose();
                }
            }

            foreach (var iKCalculation in IKCalculations)
            {
                iKCalculation.Dispose();
            }
        }
    }
}
