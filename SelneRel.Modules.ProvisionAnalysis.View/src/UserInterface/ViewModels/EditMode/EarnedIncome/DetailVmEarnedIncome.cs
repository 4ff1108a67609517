/*
 * Drives the earned-income detail pane of a person's provision editor by mirroring the Employments
 * of an EarnedIncomeDetails object into Employers view models with one current selection. Opening
 * the popup creates a pending Employment, Accept adds it to the details, and for an Employed entry
 * a Mandatory lob plan and a linked accident insurance entry are added in sibling detail view
 * models. RemoveItem reverses this, dropping the employment together with the plans and contracts
 * that carry its id. Edits run inside RecalcDelayed scopes and end by refreshing every sibling
 * detail, while Result follows the provision's result through a value-changed subscription that
 * Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.AccidenceInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
using LorroTia.SelneRel.Resources;
using Res = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome
{
    public class DetailVmEarnedIncome : DetailVm
    {
        #region Fields

        /// <summary>
        /// Owning person view model; its DetailVms are the siblings refreshed by RefreshAll and
        /// searched by RemoveItem, and its Parent supplies the selected person used by
        /// UpdateDependencies.
        /// </summary>
        private readonly PersonEditVm parent;
        private readonly EmploymentTypeLocalizer employmentTypeLocalizer = new EmploymentTypeLocalizer();

        /// <summary>
        /// Null when the provision has no earned-income details; Refresh then empties Employers. It
        /// is set by the constructor and CreateAndInitializeDetails and cleared by ResetDetail.
        /// </summary>
        private EarnedIncomeDetails earnedIncomeDetails;
        private EmploymentViewModel selectedEmployment;

        private ICommand popUpOpenCommand;
        private ICommand acceptCommand;
        private ICommand cancelCommand;

        #endregion // Fields

        #region Properties

        public Collection<EnumLocalized<EmploymentType>> AvailableEmploymentTypes { get; } =
            new Collection<EnumLocalized<EmploymentType>>();

        public override PillarType Pillar { get; } = PillarType.Income;

        /// <summary>
        /// Holds zero or one item, always the current SelectedEmployment, rebuilt by
        /// SelectedEmploymentChanged.
        /// </summary>
        public ObservableCollection<EmploymentViewModel> SelectedEmployments { get; set; } =
            new ObservableCollection<EmploymentViewModel>();

        public EmploymentViewModel SelectedEmployment
        {
            get { return selectedEmployment; }
            set { SelectedEmploymentChanged(value); }
        }

        /// <summary>
        /// Expected to hold one view model per Employment id, because Refresh matches entries with
        /// SingleOrDefault on that id.
        /// </summary>
        public ObservableCollection<EmploymentViewModel> Employers { get; } =
            new ObservableCollection<EmploymentViewModel>();

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// SubscribeEvents runs here, so every instance must be disposed to detach from
        /// ProvisionViewModel. The popup offers exactly two employment types, Employed then
        /// SelfEmployed, with localized labels.
        /// </summary>
        public DetailVmEarnedIncome(PersonEditVm parent, ProvisionViewModel provisionViewModel, EarnedIncomeDetails earnedIncomeDetails)
            : base(provisionViewModel, DetailContentType.EarnedIncome)
        {
            this.parent = parent;
            ProvisionViewModel = provisionViewModel;
            using (ProvisionViewModel.RecalcDelayed())
            {
                this.earnedIncomeDetails = earnedIncomeDetails;

                // ReSharper disable once ExplicitCallerInfoArgument
                RaisePropertyChanged(() => Title);

                SubscribeEvents();
            }

            AvailableEmploymentTypes.Add(
                new EnumLocalized<EmploymentType>(
                    EmploymentType.Employed,
                    employmentTypeLocalizer.GetLocalizedString(EmploymentType.Employed)));
            AvailableEmploymentTypes.Add(
                new EnumLocalized<EmploymentType>(
                    EmploymentType.SelfEmployed,
                    employmentTypeLocalizer.GetLocalizedString(EmploymentType.SelfEmployed)));
        }

        #endregion //Constructor

        #region Methods

        /// <summary>
        /// Runs each time IsPopupOpen becomes true. The new Employment stays outside the details
        /// until AddItem, and Description is raised so the popup shows the fresh, empty text.
        /// </summary>
        private void CreateNewItem()
        {
            using (RecalcDelayed())
            {
                EmploymentToAdd = Repository.Instance.ProvisionVariants.CreateEmployment();

                // ReSharper disable once ExplicitCallerInfoArgument
                RaisePropertyChanged(() => Description);
            }
        }

        public String Description
        {
            get
            {
                return EmploymentToAdd?.Description ?? String.Empty;
            }

            // Only valid while a pending employment exists; with EmploymentToAdd null this
            // dereference throws.
            set
            {
                EmploymentToAdd.Description = value;
            }
        }

        /// <summary>
        /// Commits the pending employment: it does nothing when none is pending, fills a blank
        /// description with the default text and applies the popup's EmploymentType. Closing the
        /// popup here creates nothing new, since only setting IsPopupOpen to true calls
        /// CreateNewItem. RefreshAll then builds the new view model, and Refresh makes it the
        /// selection.
        /// </summary>
        private void AddItem()
        {
            var employment = EmploymentToAdd;
            if (employment == null)
            {
                return;
            }

            using (RecalcDelayed())
            {
                if (String.IsNullOrWhiteSpace(employment.Description))
                {
                    employment.Description = Res.DefaultEmployerDescription;
                }

                employment.EmploymentType = EmploymentType;
                earnedIncomeDetails.Employments.Add(employment);

                EmploymentToAdd = null;
                IsPopupOpen = false;

                UpdateDependencies(employment);

                RefreshAll();
            }
        }

        /// <summary>
        /// Applies only to Employed entries. Each sibling is looked up on the currently selected
        /// person; SingleOrDefault throws if that person has more than one such detail, and a
        /// missing detail just skips its step. The plan is dated with the variant's DateOfAnalysis,
        /// and the accident insurance is tied to the employment by EmploymentId.
        /// </summary>
        private void UpdateDependencies(Employment employment)
        {
            if (employment.EmploymentType != EmploymentType.Employed)
            {
                return;
            }

            var lobDetails = parent.Parent.SelectedPersonEditVm.DetailVms
                .OfType<DetailVmBVG>()
                .SingleOrDefault()?.LobDetails;
            if (lobDetails != null)
            {
                var lob = View.Logic.BusinessObjectFactory.CreateLobPlan(employment, LobPlanType.Mandatory, ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis);
                lobDetails.LobPlans.Add(lob);
            }

            var accidentInsuranceDetails = parent.Parent.SelectedPersonEditVm.DetailVms
                .OfType<DetailVmUVGZ>()
                .SingleOrDefault()?.ProvisionViewModel.Provision.AccidentInsuranceDetails;
            if (accidentInsuranceDetails != null)
            {
                var uvgz = View.Logic.BusinessObjectFactory.CreateAccidentInsurance();
                uvgz.EmploymentId = employment.Id;
                accidentInsuranceDetails.AccidentInsurances.Add(uvgz);
            }
        }

        /// <summary>
        /// Does nothing when the argument is null or no employment is selected. The index is read
        /// before removal so the selection can move to the previous entry.
        /// </summary>
        public void RemoveItem(EmploymentViewModel employmentViewModel)
        {
            using (RecalcDelayed())
            {
                var index = Employers.IndexOf(employmentViewModel);
                if (employmentViewModel != null)
                {
                    var selectedEmployment = SelectedEmployment;
                    if (selectedEmployment != null)
                    {
                        employmentViewModel.Dispose();

                        Employers.Remove(employmentViewModel);
                        earnedIncomeDetails.Employments.Remove(employmentViewModel.Employment);

                        // Runs after the employment has left the details, so the rules see the
                        // reduced structure.
                        BusinessRules.ValidateStructureAffectedByEmployments(ProvisionViewModel.VariantViewModel.ProvisionVariant);

                        if (employmentViewModel == selectedEmployment)
                        {
                            // Falls back to the previous position, clamped at zero: removing index
                            // 2 selects the new index 1, removing index 0 selects the new first
                            // entry, and an emptied list gives null.
                            SelectedEmployment = Employers.ElementAtOrDefault(Math.Max(0, index - 1));
                        }

                        // Siblings are found by DetailType on this person's own DetailVms;
                        // SingleOrDefault throws if a type appears twice.
                        var lobDetailVm = parent.DetailVms.SingleOrDefault(dv => dv.DetailType == DetailContentType.Lob);
                        var uvgzDetailVm = parent.DetailVms.SingleOrDefault(dv => dv.DetailType == DetailContentType.AccidenceInsurance);

                        if (lobDetailVm != null)
                        {
                            var vm = lobDetailVm as DetailVmBVG;
                            if (vm != null && vm.BvgPlans.Any())
                            {
                                // The matching plans are copied with ToList first, so RemovePlan
                                // is never called while the Plans query is still being enumerated.
                                foreach (var plan in vm.Plans.OfType<BvgPlanViewModel>().Where(p => p.LobPlan.Employment.Id == employmentViewModel.Employment.Id).ToList())
                                {
                                    vm.RemovePlan(plan);
                                }
                            }
                        }
                        if (uvgzDetailVm != null)
                        {
                            var vm = uvgzDetailVm as DetailVmUVGZ;
                            if (vm != null)
                            {
                                // Contracts tied to the removed employment by EmploymentId are
                                // collected before any RemoveContract call, for the same reason.
                                foreach (var contract in vm.Contracts.Where(p => p.AccidentInsurance.EmploymentId == employmentViewModel.Employment.Id).ToList())
                                {
                                    vm.RemoveContract(contract);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion // Methods

        #region Commands

        public ICommand PopupOpenCommand
        {
            // Opening the popup goes through IsPopupOpen, which also creates the pending
            // employment.
            get { return popUpOpenCommand ?? (popUpOpenCommand = new RelayCommand(param => IsPopupOpen = true)); }
        }

        public ICommand AcceptCommand => acceptCommand ?? (acceptCommand = new RelayCommand(param => AddItem()));

        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(param => Cancel()));

        /// <summary>
        /// Leaves EmploymentToAdd in place; the next popup opening replaces it with a new one.
        /// </summary>
        private void Cancel()
        {
            IsPopupOpen = false;
        }

        #endregion // Commands

        #region Popups

        /// <summary>
        /// Bound to the popup's type choice and read by AddItem; it is not reset after an add.
        /// </summary>
        public EmploymentType EmploymentType { get; set; }

        #endregion // Popups

        #region DetailVm Members

        public override ImageSource NavigationImage => Icons.IconProvisionAnalysisEarnedIncome;

        /// <summary>
        /// Reads the provision itself rather than the cached earnedIncomeDetails field.
        /// </summary>
        public override bool HasDetails => ProvisionViewModel.Provision.EarnedIncomeDetails != null;

        /// <summary>
        /// Reconciles Employers with the details by Employment.Id: existing view models are reused,
        /// missing ones are created, and stale ones are disposed. A newly created view model
        /// becomes the selection, the last one winning. Example: details A, B, C and Employers
        /// VM(A), VM(D) produce new VM(B) and VM(C), select VM(C), and dispose VM(D).
        /// </summary>
        public override void Refresh()
        {
            if (earnedIncomeDetails == null)
            {
                ClearEmployments();
                return;
            }

            var currentEmployment = SelectedEmployment;

            if (earnedIncomeDetails.Employments.Any())
            {
                var employmentsAdded = new HashSet<EmploymentViewModel>();

                // Iterates over a ToList copy of the employments rather than the live collection.
                foreach (var employment in earnedIncomeDetails.Employments.ToList())
                {
                    var emp = Employers.SingleOrDefault(p => p.Employment.Id == employment.Id);

                    if (emp == null)
                    {
                        emp = new EmploymentViewModel(this, employment);
                        Employers.Add(emp);

                        currentEmployment = emp;

                    }

                    employmentsAdded.Add(emp);
                }

                //remove employments that don't exist anymore
                var employers = new EmploymentViewModel[Employers.Count];
                // Removal runs over an array copy so Employers is never changed while it is being
                // enumerated.
                Employers.CopyTo(employers, 0);
                foreach (var emp in employers)
                {
                    if (!employmentsAdded.Contains(emp))
                    {
                        emp.Dispose();
                        Employers.Remove(emp);
                    }
                }
            }

            // Keeps the earlier selection when nothing new appeared, otherwise falls back to the
            // first entry or null.
            SelectedEmployment = currentEmployment ?? Employers.FirstOrDefault();
        }

        /// <summary>
        /// Refreshes every detail of the parent, this one included, so dependent panes see added or
        /// removed employments.
        /// </summary>
        internal void RefreshAll()
        {
            parent.DetailVms.ForEach(dvm => dvm.Refresh());
        }

        #endregion // DetailVm Members

        #region DetailVm-EarnedIncome Members

        #region Properties

        public override string Title => Res.DetailEarnedIncomeTitle;

        private Boolean isPopupOpen;

        /// <summary>
        /// Each true assignment creates a new pending employment, even if the popup is already
        /// open; the change is raised in both directions.
        /// </summary>
        public Boolean IsPopupOpen
        {
            get { return isPopupOpen; }

            set
            {
                isPopupOpen = value;

                if (value)
                {
                    CreateNewItem();
                }

                RaisePropertyChanged("IsPopupOpen");
            }
        }

        public ProvisionViewModel ProvisionViewModel { get; }

        /// <summary>
        /// The employment being edited in the popup; AddItem sets it back to null.
        /// </summary>
        public Employment EmploymentToAdd { get; private set; }

        #endregion // Properties

        #region Dependency Properties

        /// <summary>
        /// Registered under the name of the Result property with a null default, and kept in step
        /// with the provision result by VariantResultsChanged.
        /// </summary>
        public static readonly DependencyProperty ResultProperty
            = DependencyProperty.Register(PropertyHelper<DetailVmEarnedIncome>.GetPropertyName(p => p.Result), typeof(EarnedIncomeDetailResult), typeof(DetailVmEarnedIncome), new PropertyMetadata(null));

        #endregion // Dependency Properties

        #region Methods

        /// <summary>
        /// When no details exist, they are created with one default employment that takes over any
        /// overridden total gross income and employment type; the provision-level values are then
        /// nulled so each lives only on the employment. The field is always rebound and all
        /// siblings refreshed, whether details existed or not.
        /// </summary>
        public override void CreateAndInitializeDetails()
        {
            var provVarVm = ProvisionViewModel;

            if (provVarVm.Provision.EarnedIncomeDetails == null)
            {
                var details = Repository.Instance.ProvisionVariants.CreateEarnedIncomeDetails();
                var employment = Repository.Instance.ProvisionVariants.CreateEmployment();
                employment.Description = Res.DefaultEmployerDescription;
                if (provVarVm.GrossIncomeTotalOverridden != null)
                {
                    employment.GrossIncome = provVarVm.GrossIncomeTotalOverridden.Value;
                    provVarVm.Provision.GrossIncomeTotal = null;
                }

                if (provVarVm.SelectedEmploymentTypeOverridden != null)
                {
                    employment.EmploymentType = provVarVm.SelectedEmploymentTypeOverridden.Value;
                    provVarVm.Provision.EmploymentType = null;
                }

                details.Employments.Add(employment);
                provVarVm.Provision.EarnedIncomeDetails = details;

                UpdateDependencies(employment);
            }

            earnedIncomeDetails = provVarVm.Provision.EarnedIncomeDetails;

            RefreshAll();
        }

        /// <summary>
        /// Unsubscribing first releases the value-changed handler, which the WPF descriptor
        /// otherwise keeps referenced through ProvisionViewModel.
        /// </summary>
        public override void Dispose()
        {
            UnsubscribeEvents();

            ClearEmployments();
        }

        /// <summary>
        /// After the details are nulled, this pane's Refresh sees a null field and disposes and
        /// clears every employment view model.
        /// </summary>
        public override void ResetDetail()
        {
            using (ProvisionViewModel.RecalcDelayed())
            {
                ProvisionViewModel.Provision.EarnedIncomeDetails = null;
                earnedIncomeDetails = null;

                BusinessRules.ValidateStructureAffectedByEmployments(ProvisionViewModel.VariantViewModel.ProvisionVariant);

                parent.DetailVms.ForEach(dvm => dvm.Refresh());
            }
        }

        /// <summary>
        /// Paired with UnsubscribeEvents; both must use the same descriptor, target and handler for
        /// removal to work.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(
                    ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .AddValueChanged(ProvisionViewModel, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(
                    ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .RemoveValueChanged(ProvisionViewModel, VariantResultsChanged);
        }

        // -- Eventhandler

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            Result = ProvisionViewModel.Result.EarnedIncomeDetailResult;
        }

        private void SelectedEmploymentChanged(EmploymentViewModel value)
        {
            selectedEmployment = value;

            SelectedEmployments.Clear();
            if (selectedEmployment != null)
            {
                SelectedEmployments.Add(selectedEmployment);
            }

            // We need this or it will exit after the second item selection!!
            RaisePropertyChanged(() => SelectedEmployment);
        }

        /// <summary>
        /// Each view model is disposed before the collection is cleared, so none is dropped while
        /// still holding resources.
        /// </summary>
        private void ClearEmployments()
        {
            Employers.ForEach(emp => emp.Dispose());
            Employers.Clear();
        }

        /// <summary>
        /// CLR wrapper over ResultProperty, giving bindings and code one typed access path.
        /// </summary>
        public EarnedIncomeDetailResult Result
        {
            get { return (EarnedIncomeDetailResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        #endregion // Methods

        #endregion // DetailVm-EarnedIncome Members
    }
}
