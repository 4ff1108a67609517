using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.AccidenceInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    /// The view model for the employment section in the <see cref="DetailVmEarnedIncome"/> screen.
    /// <para>Inherits from <see cref="CalculatableBaseViewModel"/>.</para>
    /// <para>Implements <see cref="IDisposable"/>.</para>
    /// </summary>
    public class EmploymentViewModel : CalculatableBaseViewModel, IDisposable, IRemoveEmploymentHost
    {
        #region Constants

        private const string RESULT_GROUP = "Result";

        #endregion
        
        #region Fields

        private readonly CantonTypeLocalizer cantonTypeLocalizer = new CantonTypeLocalizer();
        private readonly EmploymentTypeLocalizer employmentTypeLocalizer = new EmploymentTypeLocalizer();
        private readonly ScaleWageContinuationTypeLocalizer scaleWageContinuationTypeLocalizer = new ScaleWageContinuationTypeLocalizer();
        private readonly ObservableCollection<LinkedData> linkedDetails = new ObservableCollection<LinkedData>();
        private ICommand removeCommand;

        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="EmploymentViewModel.Result"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(
                PropertyHelper<EmploymentViewModel>.GetPropertyName(
                    p => p.Result),
                typeof(EmploymentResult), typeof(EmploymentViewModel),
                new PropertyMetadata(null));

        #endregion

        #region Collections

        /// <summary>
        /// Gets the available <see cref="CantonType"/>s.
        /// </summary>
        public Collection<EnumLocalized<CantonType?>> AvailableCantons { get; } =
            new Collection<EnumLocalized<CantonType?>>();

        /// <summary>
        /// Gets the available <see cref="EmploymentType"/>s.
        /// </summary>
        public Collection<EnumLocalized<EmploymentType>> AvailableEmploymentTypes { get; } =
            new Collection<EnumLocalized<EmploymentType>>();

        /// <summary>
        /// Gets the available <see cref="ScaleWageContinuationType"/>s.
        /// </summary>
        public Collection<EnumLocalized<ScaleWageContinuationType>> AvailableScaleWageContinuations { get; } =
            new Collection<EnumLocalized<ScaleWageContinuationType>>();

        /// <summary>
        /// Gets the available wage continuation in month.
        /// </summary>
        public Collection<EnumLocalized<int>> AvailableWageContinuation { get; } =
            new Collection<EnumLocalized<int>>();

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="EmploymentViewModel" /> class.
        /// <para>Subscribes to needed events.</para>
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="employment">The employment.</param>
        /// <exception cref="ArgumentNullException">employment</exception>
        public EmploymentViewModel(DetailVmEarnedIncome parent, Employment employment) : base(parent)
        {
            // Employment is required, because every bound property reads from or writes to it
            // directly.
            if (employment == null)
            {
                throw new ArgumentNullException("employment");
            }
            // Parent is assigned before Initialize and SubscribeEvents, because SubscribeEvents
            // attaches to Parent.
            Parent = parent;

            // Setup runs inside one RecalcDelayed scope, so the property assignments made while
            // building the view models share a single delayed scope.
            using (RecalcDelayed())
            {
                Employment = employment;
                Initialize();
                SubscribeEvents();
            }
        }

        #endregion
        
        #region Commands

        /// <summary>
        /// Gets the remove command.
        /// </summary>
        /// <value>
        /// The remove command.
        /// </value>
        public ICommand RemoveCommand
        {
            get
            {
                // The command is created on first access and reused after that.
                return removeCommand ??
                       (removeCommand =
                           new RelayCommand(
                               o =>
                               {
                                   OpenRemovePopup();
                               }));
            }
        }

        private void OpenRemovePopup()
        {
            // This instance is passed twice, once for each host role the popup needs.
            RemoveEmploymentPopupViewModel = new RemoveEmploymentPopupViewModel(this, this,
                Resources.RemoveEmploymentPopupTitle, Resources.RemoveEmploymentPopupMessage);
            // RemoveEmploymentPopupViewModel is a plain auto-property, so the change has to be
            // announced by hand before the popup opens.
            RaisePropertyChanged(() => RemoveEmploymentPopupViewModel);
            IsPopupOpen = true;
        }

        private ICommand addDailyAllowanceInsuranceCommand;
        public ICommand AddDailyAllowanceInsuranceCommand
        {
            get
            {
                // Created on first access and reused after that, like RemoveCommand.
                return addDailyAllowanceInsuranceCommand ??
                       (addDailyAllowanceInsuranceCommand =
                           new RelayCommand(
                               param => AddDailyAllowanceInsurance()));
            }
        }

        private void AddDailyAllowanceInsurance()
        {
            using (RecalcDelayed())
            {
                var dailyAllowanceInsuranceData = BusinessObjectFactory.CreateDailyAllowanceInsurance();
                // The new insurance data is added to the employment before its view model is
                // created, so the data and the bound list stay in step.
                Employment.DailyAllowanceInsurances.Add(dailyAllowanceInsuranceData);
                var dailyAllowanceInsuranceViewModel = new DailyAllowanceInsuranceViewModel(dailyAllowanceInsuranceData,
                    this);
                DailyAllowanceInsurances.Add(dailyAllowanceInsuranceViewModel);
            }
        }
        #endregion

        public RemoveEmploymentPopupViewModel RemoveEmploymentPopupViewModel { get; set; }

        #region Properties

        /// <summary>
        /// Gets the data <see cref="Employment"/>.
        /// </summary>
        public Employment Employment { get; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public DetailVmEarnedIncome Parent { get; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public EmploymentResult Result
        {
            get { return (EmploymentResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }


        /// <summary>
        /// Gets or sets the employment type.
        /// </summary>
        /// <value>The employment type.</value>
        public EmploymentType EmploymentType
        {
            get { return Employment.EmploymentType; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.EmploymentType = value;
                    GetScaleWageContinuationType();
                    RaisePropertyChanged(() => IsSelfEmployment);
                    RaisePropertyChanged(() => EmploymentType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return Employment.Description; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.Description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        /// <summary>
        /// Gets he linked details for this employment.
        /// </summary>
        /// <value>The linked details.</value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public ObservableCollection<LinkedData> LinkedDetails
        {
            get
            {
                // HasDetails is recomputed on every read rather than stored, so the flags follow
                // the current provision each time the result group is re-raised.
                var ai = Parent.ProvisionViewModel.Provision.AccidentInsuranceDetails;
                // Index 0 and index 1 rely on Initialize adding exactly two entries in this order:
                // accident insurance first, then the LOB entry.
                linkedDetails[0].HasDetails = ai?.AccidentInsurances != null &&
                      ai.AccidentInsurances.Any(lp => lp.Employment.Id == Employment.Id);

                var lob = Parent.ProvisionViewModel.Provision.LobDetails;
                linkedDetails[1].HasDetails = lob?.LobPlans != null &&
                      lob.LobPlans.Any(lp => lp.Employment.Id == Employment.Id);
                
                return linkedDetails;
            }
        }

        /// <summary>
        /// Gets or sets the canton workplace.
        /// </summary>
        /// <value>
        /// The canton workplace.
        /// </value>
        public CantonType? CantonWorkplace
        {
            get { return Employment.CantonWorkplace; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.CantonWorkplace = value;
                    GetScaleWageContinuationType();
                    RaisePropertyChanged(() => CantonWorkplace);
                }
            }
        }

        /// <summary>
        /// Gets or sets the employment since.
        /// </summary>
        /// <value>
        /// The employment since.
        /// </value>
        public DateTime? EmploymentSince
        {
            get { return Employment.EmploymentSince; }
            set
            {
                using (RecalcDelayed())
                {
                    // Only the date part is stored. For example, 5 March at 14:30 is kept as 5
                    // March at 00:00, and null stays null.
                    Employment.EmploymentSince = value?.Date;
                    RaisePropertyChanged(() => EmploymentSince);
                }
            }
        }

        #region FinalRetirementAge

        /// <summary>
        /// Gets or sets the final retirement age overridden.
        /// </summary>
        /// <value>
        /// The final retirement age overridden.
        /// </value>
        public int? FinalRetirementAgeOverridden
        {
            get { return Employment.FinalRetirementAge; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.FinalRetirementAge = value;
                    // The structure check runs after the new age is stored and before the partial
                    // retirements refresh, so they refresh against the checked variant.
                    BusinessRules.ValidateStructureAffectedByEmployments(
                        Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    PartialRetirementVms.ForEach(pr => pr.Refresh());
                    RaisePropertyChanged(() => FinalRetirementAgeOverridden);
                    RaisePropertyChanged(() => IsFinalRetirementAgeOverridden);
                }
                // Runs after the RecalcDelayed scope has been disposed, so the parent refresh
                // happens outside the delayed block.
                Parent.RefreshAll();
            }
        }

        /// <summary>
        /// Gets the final retirement age.
        /// </summary>
        /// <value>
        /// Final retirement age.
        /// </value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int FinalRetirementAge => Result.FinalRetirementAge;

        /// <summary>
        /// Gets a value indicating whether this instance is final retirement age overridden.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is final retirement age overridden; otherwise, <c>false</c>.
        /// </value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsFinalRetirementAgeOverridden => true;

        #endregion

        /// <summary>
        /// Gets or sets the gross income.
        /// </summary>
        /// <value>The gross income.</value>
        public decimal GrossIncome
        {
            get { return Employment.GrossIncome; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.GrossIncome = value;
                    RaisePropertyChanged(() => GrossIncome);
                }
            }
        }

        #region EmploymentRate

        /// <summary>
        ///     Gets or sets the employment rate overridden.
        /// </summary>
        /// <value>The employment rate overridden.</value>
        public decimal? EmploymentRateOverridden
        {
            get { return Employment.EmploymentRate; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.EmploymentRate = value;
                    // Same order as for the final retirement age: store the value, check the
                    // variant structure, then refresh the partial retirements.
                    BusinessRules.ValidateStructureAffectedByEmployments(
                        Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    PartialRetirementVms.ForEach(pr => pr.Refresh());
                    RaisePropertyChanged(() => EmploymentRateOverridden);
                }
            }
        }

        /// <summary>
        ///     Gets the employment rate.
        /// </summary>
        /// <value>The employment rate.</value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal EmploymentRate => Result.EmploymentRate;

        /// <summary>
        ///     Gets a value indicating whether this instance is employment rate overridden.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is employment rate overridden; otherwise, <c>false</c>.
        /// </value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsEmploymentRateOverridden => false;

        #endregion

        #region Retirementage

        /// <summary>
        /// Gets the retirement age.
        /// </summary>
        /// <value>
        /// The retirement age.
        /// </value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int RetirementAge => Result.RetirementAge;

        /// <summary>
        /// Gets the retirement date.
        /// </summary>
        /// <value>
        /// The retirement date.
        /// </value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public string RetirementDate => Result.RetirementDate.ToShortDateString();

        #endregion

        /// <summary>
        /// Gets or sets the type of the scale wage continuation.
        /// </summary>
        /// <value>
        /// The type of the scale wage continuation.
        /// </value>
        public ScaleWageContinuationType? ScaleWageContinuationType
        {
            get { return Employment.ScaleWageContinuationType; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.ScaleWageContinuationType = value;
                    RaisePropertyChanged(() => ScaleWageContinuationType);
                }
            }
        }

        #region WageContinuationDaysOverridden

        /// <summary>
        /// Gets or sets the wage continuation days overridden.
        /// </summary>
        /// <value>
        /// The wage continuation days overridden.
        /// </value>
        public int? WageContinuationDaysOverridden
        {
            get { return Employment.WageContinuationDays; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.WageContinuationDays = value;
                    RaisePropertyChanged(() => WageContinuationDaysOverridden);
                }
            }
        }

        /// <summary>
        /// Gets the wage continuation days.
        /// </summary>
        /// <value>
        /// The wage continuation days.
        /// </value>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int WageContinuationDays => Result.WageContinuationDays;

        public bool IsWageContinuationDaysOverridden => true;

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance is selfemployment.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selfemployment; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelfEmployment => Employment.EmploymentType == EmploymentType.SelfEmployed;

        public ObservableCollection<DailyAllowanceInsuranceViewModel> DailyAllowanceInsurances { get; set; }

        public ObservableCollection<PartialRetirementViewModel> PartialRetirementVms { get; set; }

        private bool isPopupOpen;
        public bool IsPopupOpen
        {
            get { return isPopupOpen; }
            set
            {
                isPopupOpen = value;
                // Closing the popup discards its view model, so the next open always builds a
                // fresh one.
                if(!value)
                {
                    RemoveEmploymentPopupViewModel = null;
                    RaisePropertyChanged(() => RemoveEmploymentPopupViewModel);
                }
                RaisePropertyChanged(() => IsPopupOpen);
            }
        }

        #region IsAccordingToLaw

        /// <summary>
        ///     Gets or sets a value indicating whether the employees working time is
        ///     according to the cantonal regulations on the work time duration.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this employee works according to cantonal regulations;
        ///     otherwise, <c>false</c>.
        /// </value>
        public bool IsAccordingToLaw
        {
            get { return Employment.IsAccordingToLaw; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.IsAccordingToLaw = value;
                    // Working according to the law forces the wage continuation rate to 1. Any
                    // other rate stays as entered when the flag is cleared.
                    if (IsAccordingToLaw &&
                        WageContiniousRate != decimal.One)
                    {
                        Employment.WageContinousRate = decimal.One;
                    }
                    RaisePropertyChanged(() => IsAccordingToLaw);
                    // Raised even when the rate was left unchanged, so the rate field always
                    // re-reads the value after the flag changes.
                    RaisePropertyChanged(() => WageContiniousRate);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the wage continious rate.
        /// </summary>
        /// <value>
        ///     The wage continious rate.
        /// </value>
        public decimal WageContiniousRate
        {
            get { return Employment.WageContinousRate; }
            set
            {
                using (RecalcDelayed())
                {
                    Employment.WageContinousRate = value;
                    RaisePropertyChanged(() => WageContiniousRate);
                }
            }
        }

        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Removes the specified DailyAllowanceInsurance.
        /// </summary>
        /// <param name="itemViewModel">The DailyAllowanceInsurance item.</param>
        public void RemoveDailyAllowanceInsurance(DailyAllowanceInsuranceViewModel itemViewModel)
        {
            using (RecalcDelayed())
            {
                // Removes the view model from the bound list and its data object from the
                // employment, then disposes the view model, all inside one delayed recalculation.
                DailyAllowanceInsurances.Remove(itemViewModel);
                Employment.DailyAllowanceInsurances.Remove(itemViewModel.DataObject);
                itemViewModel.Dispose();
            }
        }

        public void RemoveEmployment()
        {
            using (RecalcDelayed())
            {
                // The parent removes this item first, then the popup is closed, all within one
                // delayed recalculation scope.
                Parent.RemoveItem(this);
                IsPopupOpen = false;
            }
        }

        public void CancelEmploymentEdit()
        {
            // Clearing the popup view model here is repeated by the IsPopupOpen setter when it is
            // set to false.
            RemoveEmploymentPopupViewModel = null;
            IsPopupOpen = false;
        }

        private void Initialize()
        {
            linkedDetails.Add(new LinkedData{ PillarType = PillarType.FirstPillar, Title = Resources.DetailUVGZTitle});
            linkedDetails.Add(new LinkedData{ PillarType = PillarType.SecondPillar, Title = Resources.DetailBvgTitle});

            // A leading null entry lets the canton be left unselected.
            AvailableCantons.Add(new EnumLocalized<CantonType?>(null, string.Empty));
            foreach (CantonType type in Enum.GetValues(typeof(CantonType)))
            {
                AvailableCantons.Add(new EnumLocalized<CantonType?>(type, cantonTypeLocalizer.GetLocalizedString(type)));
            }

            // Only Regular and Selfemployment are offered, whatever other values the enum may
            // have.
            AvailableEmploymentTypes.Add(new EnumLocalized<EmploymentType>(EmploymentType.Employed,
                employmentTypeLocalizer.GetLocalizedString(EmploymentType.Employed)));
            AvailableEmploymentTypes.Add(new EnumLocalized<EmploymentType>(EmploymentType.SelfEmployed,
                employmentTypeLocalizer.GetLocalizedString(EmploymentType.SelfEmployed)));

            var continuationTypes = scaleWageContinuationTypeLocalizer.GetLocalizedEnumList();
            AvailableScaleWageContinuations.AddRange(continuationTypes);

            DailyAllowanceInsurances = new ObservableCollection<DailyAllowanceInsuranceViewModel>();
            foreach (var allowanceInsuranceModel in Employment.DailyAllowanceInsurances)
            {
                var allowanceInsuranceVm = new DailyAllowanceInsuranceViewModel(allowanceInsuranceModel, this);
                DailyAllowanceInsurances.Add(allowanceInsuranceVm);
            }

            PartialRetirementVms = new ObservableCollection<PartialRetirementViewModel>();
            // There is always at least one partial retirement view model. With no stored partial
            // retirements, a single one is created with null data.
            if (Employment.PartialRetirements.Any())
            {
                foreach (var partialRetirement in Employment.PartialRetirements)
                {
                    PartialRetirementVms.Add(new PartialRetirementViewModel(this, partialRetirement));
                }
            }
            else
            {
                PartialRetirementVms.Add(new PartialRetirementViewModel(this, null));
            }
        }

        private void SubscribeEvents()
        {
            // AddValueChanged keeps a reference to this handler on Parent's Result property.
            // Dispose must remove it, or the parent keeps calling into this view model after it is
            // gone.
            DependencyPropertyDescriptor.FromProperty(DetailVmEarnedIncome.ResultProperty, typeof(DetailVmEarnedIncome))
                .AddValueChanged(Parent, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(DetailVmEarnedIncome.ResultProperty, typeof(DetailVmEarnedIncome))
                .RemoveValueChanged(Parent, VariantResultsChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            // Runs whenever the parent's Result changes. A null parent result leaves Result null.
            // Otherwise Single throws unless exactly one employment result carries this
            // employment's Id, so the parent result must contain every employment exactly once.
            Result = Parent.Result?.EmploymentResults.Single(item => item.Id == Employment.Id);
            // Re-raises every property tagged with RESULT_GROUP, so the bound result values and
            // LinkedDetails are read again after each new result.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Recomputes the scale wage continuation type whenever the canton or the employment type
        /// changes.
        /// </summary>
        private void GetScaleWageContinuationType()
        {
            // Looks up the selected canton's entry so that its localized description can be passed
            // on. No canton, or a canton not in the list, gives a null description.
            var wageContinuationRate = Employment.CantonWorkplace != null
                ? AvailableCantons.SingleOrDefault(c => c.Value == Employment.CantonWorkplace)
                : null;
            // Only regular employments get a scale type. Every other type clears it. Going through
            // the property setter raises the change notification.
            ScaleWageContinuationType = Employment.EmploymentType == EmploymentType.Employed
                ? ProvisionAnalysisCalculator.GetScaleWageContinuationType(wageContinuationRate?.Description)
                : null;

            // For self-employment, any overridden wage continuation days value is cleared.
            if (Employment.EmploymentType == EmploymentType.SelfEmployed)
            {
                WageContinuationDaysOverridden = null;
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Pefroms application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes from the parent first, so no result change reaches this view model
            // while its children are being disposed.
            UnsubscribeEvents();

            // Child view models are disposed after unsubscribing. Dispose does not clear the
            // collections.
            foreach (var allowanceInsuranceVm in DailyAllowanceInsurances)
            {
                allowanceInsuranceVm.Dispose();
            }

            foreach (var partialRetirementVm in PartialRetirementVms)
            {
                partialRetirementVm.Dispose();
            }
        }

        #endregion

        public class LinkedData
        {
            /// <summary>
            /// Gets or sets the found in pillar.
            /// </summary>
            public PillarType PillarType { get; set; }
            
            /// <summary>
            /// Gets or sets the title.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance has details.
            /// </summary>
            public bool HasDetails { get; set; }
        }
    }
}
