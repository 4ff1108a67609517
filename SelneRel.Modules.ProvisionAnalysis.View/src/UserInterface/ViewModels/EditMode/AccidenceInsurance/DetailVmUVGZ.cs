/*
 * Keeps the accident insurance contract list in step with a collection of accident insurance
 * records. Each record is tied to an employment from the earned income details. Refresh builds one
 * UVGZContractViewModel per record and drops view models whose record is gone, while a popup lets
 * the user pick an employment no record uses yet and adds a new contract for it. The fields
 * accidentInsurances and earnedIncomeDetails are set by the constructor or
 * CreateAndInitializeDetails and cleared by ResetDetail, and every other method reads them. Most
 * UI properties share CONTRACT_GROUP and are raised together by RaisePropertyChangedForGroup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.AccidenceInsurance
{
    public class DetailVmUVGZ : DetailVm
    {
        /// <summary>
        /// Used only by ResetDetail, to refresh every sibling detail view model after this one's
        /// data is cleared.
        /// </summary>
        private readonly PersonEditVm parent;

        /// <summary>
        /// Properties marked with this group name are raised together whenever a contract, the
        /// selection or the popup state changes.
        /// </summary>
        private const string CONTRACT_GROUP = "Contract";

        /// <summary>
        /// Holds the earned income employments that no accident insurance record references yet. It
        /// is rebuilt only by RefreshAvailableEmployments, so it can be stale until the popup opens
        /// or a contract is added.
        /// </summary>
        public ObservableCollection<Employment> AvailableEmployments { get; } = new ObservableCollection<Employment>();
        public override PillarType Pillar { get; } = PillarType.FirstPillar;

        /// <summary>
        /// Holds zero or one item, always the current SelectedContract, and is kept in step by
        /// SelectedUVGZContractChanged.
        /// </summary>
        [PropertyChangedGroup(CONTRACT_GROUP)]
        public ObservableCollection<UVGZContractViewModel> SelectedContracts { get; set; } = new ObservableCollection<UVGZContractViewModel>();

        /// <summary>
        /// Null after ResetDetail, and Refresh then clears all contract view models instead of
        /// rebuilding them.
        /// </summary>
        private Collection<BusinessObjects.Provision.AccidentInsurance.AccidentInsurance> accidentInsurances;

        private EarnedIncomeDetails earnedIncomeDetails;

        private UVGZContractViewModel selectedContract;

        private ICommand popupOpenCommand;
        private ICommand cancelCommand;
        private ICommand confirmCommand;

        public DetailVmUVGZ(PersonEditVm parent, ProvisionViewModel provisionViewModel, Collection<BusinessObjects.Provision.AccidentInsurance.AccidentInsurance> accidentInsurance, EarnedIncomeDetails earnedIncomeDetails)
            : base(provisionViewModel, DetailContentType.AccidenceInsurance)
        {
            this.parent = parent;
            // Created before anything else because Refresh, RemoveContract and Dispose enumerate
            // it without a null check.
            Contracts = new ObservableCollection<UVGZContractViewModel>();

            ProvisionViewModel = provisionViewModel;
            using (RecalcDelayed())
            {
                accidentInsurances = accidentInsurance;
                this.earnedIncomeDetails = earnedIncomeDetails;
            }
        }

        public ICommand PopupOpenCommand
        {
            // Created on first access and cached, so bindings always get the same command
            // instance.
            get { return popupOpenCommand ?? (popupOpenCommand = new RelayCommand(param => OpenPopup())); }
        }

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(param => ClosePopup())); }
        }

        [PropertyChangedGroup(CONTRACT_GROUP)]
        public bool IsPopupOpen { get; set; }

        /// <summary>
        /// Removes both the view model and its record, so the record's employment becomes
        /// selectable again. If the removed contract was selected, the previous neighbour is
        /// chosen: with [A,B,C] and B selected, index 1 gives A; removing A at index 0 gives
        /// Max(0,-1)=0, which is B; an empty list gives null.
        /// </summary>
        public void RemoveContract(object param)
        {
            var contract = param as UVGZContractViewModel;
            if (contract != null)
            {
                using (RecalcDelayed())
                {
                    // The index and the old selection are read before Remove, because the index is
                    // no longer valid afterwards.
                    var index = Contracts.IndexOf(contract);
                    var selectedContractBackup = SelectedContract;
                    Contracts.Remove(contract);
                    accidentInsurances.Remove(contract.AccidentInsurance);

                    if (contract == selectedContractBackup)
                    {
                        SelectedContract = Contracts.ElementAtOrDefault(Math.Max(0, index - 1));
                    }
                }
            }
        }

        public ICommand AcceptCommand
        {
            // Enabled only while AvailableEmployments has entries, which OpenPopup refreshes
            // before the popup is shown.
            get { return confirmCommand ?? (confirmCommand = new RelayCommand(param => AddNewContract(), CanAddItem)); }
        }

        private void AddNewContract()
        {
            using (RecalcDelayed())
            {
                // Needs SelectedEmployment to be set. OpenPopup preselects the first available
                // employment, and ClosePopup clears it again afterwards.
                var accidentInsurance = Repository.Instance.ProvisionVariants.CreateAccidentInsurance();
                accidentInsurance.EmploymentId = SelectedEmployment.Id;
                accidentInsurance.Employment = SelectedEmployment;
                accidentInsurance.HasAccidentInsurance = true;
                // Passing true also adds the record to the provision's AccidentInsurances before
                // the view model is created and selected.
                AddContract(accidentInsurance, true);
                ClosePopup();
            }
        }

        private void ClosePopup()
        {
            // Clearing the employment means the next popup starts from a fresh preselection
            // instead of the last choice.
            SelectedEmployment = null;
            IsPopupOpen = false;
            RaisePropertyChangedForGroup(CONTRACT_GROUP);
        }

        private void OpenPopup()
        {
            // The list is refreshed first, so the preselection never offers an employment that
            // already has a contract.
            RefreshAvailableEmployments();
            SelectedEmployment = AvailableEmployments.FirstOrDefault();
            IsPopupOpen = true;
            RaisePropertyChangedForGroup(CONTRACT_GROUP);
        }

        private bool CanAddItem(object o)
        {
            return AvailableEmployments != null && AvailableEmployments.Any();
        }

        public override bool HasDetails
        {
            get { return ProvisionViewModel.Provision.AccidentInsuranceDetails != null; }
        }

        [PropertyChangedGroup(CONTRACT_GROUP)]
        public override bool HasWarnings
        {
            get
            {
                // Warns in exactly the case where CreateAndInitializeDetails would throw: there is
                // no earned income, or it has no employments.
                return ProvisionViewModel.Provision.EarnedIncomeDetails == null ||
                       ProvisionViewModel.Provision.EarnedIncomeDetails.Employments.Count == 0;
            }
        }

        public override string Title
        {
            get { return Properties.Resources.DetailUVGZTitle; }
        }

        public ProvisionViewModel ProvisionViewModel { get; }

        [PropertyChangedGroup(CONTRACT_GROUP)]
        public ObservableCollection<UVGZContractViewModel> Contracts { get; }

        [PropertyChangedGroup(CONTRACT_GROUP)]
        public UVGZContractViewModel SelectedContract
        {
            get { return selectedContract; }
            set { SelectedUVGZContractChanged(value); }
        }

        [PropertyChangedGroup(CONTRACT_GROUP)]
        public Employment SelectedEmployment { get; set; }

        public override string this[string columnName]
        {
            get
            {
                // Reports a missing employer only for the SelectedEmployment column; every other
                // column falls back to the base validation.
                if (columnName == PropertyHelper<DetailVmUVGZ>.GetPropertyName(x => x.SelectedEmployment) &&
                    SelectedEmployment == null)
                {
                    return Properties.Resources.MessageEmployerMissing;
                }

                return base[columnName];
            }
        }

        public override void CreateAndInitializeDetails()
        {
            var vm = ProvisionViewModel;

            // Details are created only once; later calls just refresh the view models from the
            // existing records.
            if (vm.Provision.AccidentInsuranceDetails == null)
            {
                vm.Provision.AccidentInsuranceDetails = Repository.Instance.ProvisionVariants
                    .CreateAccidentInsuranceDetails();

                // Through the null-conditional, a missing EarnedIncomeDetails compares as null >
                // 0, which is false, so it reaches the exception below.
                if (vm.Provision.EarnedIncomeDetails?.Employments.Count > 0)
                {
                    // Do not create entries for mini job employments!
                    var employments = vm.Provision.EarnedIncomeDetails.Employments.Where(employment =>
                        employment.EmploymentType == EmploymentType.Employed).ToList();
                    if (!employments.Any())
                    {
                        // There should be at least 1 employment, no mini job only! Selecting the first one no matter what type
                        employments.Add(vm.Provision.EarnedIncomeDetails.Employments.First());
                    }

                    // Creates one record per chosen employment. For example, [Employed E1, mini
                    // job M1, Employed E2] yields records for E1 and E2, while [M1] alone yields
                    // one record for M1.
                    foreach (var employment in employments)
                    {
                        // Only EmploymentId is set here; Refresh later resolves the Employment
                        // object from that id.
                        var data = BusinessObjectFactory.CreateAccidentInsurance();
                        data.EmploymentId = employment.Id;
                        vm.Provision.AccidentInsuranceDetails.AccidentInsurances.Add(data);
                    }
                }
                else
                {
                    throw new InvalidOperationException("Employment is missing");
                }

                // Rebinds the fields to the provision's own collections, so later adds and removes
                // change the provision itself.
                accidentInsurances = vm.Provision.AccidentInsuranceDetails.AccidentInsurances;
                earnedIncomeDetails = vm.Provision.EarnedIncomeDetails;
            }

            Refresh();
        }

        public override void Refresh()
        {
            // Raised before the early return, so bindings also update when the details were reset.
            RaisePropertyChangedForGroup(CONTRACT_GROUP);

            if (accidentInsurances == null)
            {
                ClearContracts();
                return;
            }

            var availableContracts = new HashSet<UVGZContractViewModel>();

            foreach (var accidentInsurance in accidentInsurances)
            {
                // Matches view models to records by Id. SingleOrDefault throws if two view models
                // share an Id.
                var existingVm =
                    Contracts.SingleOrDefault(p => p.AccidentInsurance.Id == accidentInsurance.Id);
                if (existingVm == null)
                {
                    // Resolves the employment by id; the result is null when no employment
                    // matches, and the contract then has no employment.
                    var employment = earnedIncomeDetails.Employments.SingleOrDefault(e => e.Id == accidentInsurance.EmploymentId);
                    accidentInsurance.Employment = employment;

                    existingVm = new UVGZContractViewModel(this, accidentInsurance);
                    Contracts.Add(existingVm);
                }

                availableContracts.Add(existingVm);
            }

            // Remove obsolete ViewModels
            var localCopy = new UVGZContractViewModel[Contracts.Count];
            // Works on a snapshot, because removing from Contracts while enumerating it would
            // throw.
            Contracts.CopyTo(localCopy, 0);
            foreach (var toRemove in localCopy.Where(c => !availableContracts.Contains(c)))
            {
                Contracts.Remove(toRemove);
            }

            // Keeps the current selection if it is still set; otherwise it falls back to the first
            // contract, or null when there are none.
            if (SelectedContract == null)
            {
                SelectedContract = Contracts.FirstOrDefault();
            }

            // AvailableEmployments is not rebuilt here, so this preselection uses whatever list
            // the popup or AddContract left behind.
            if (SelectedEmployment == null)
            {
                SelectedEmployment = AvailableEmployments.FirstOrDefault();
            }
        }

        public override ImageSource NavigationImage
        {
            get { return Icons.IconProvisionAnalysisUvg; }
        }

        public override void ResetDetail()
        {
            // Drops the details from the provision and clears both fields. The sibling refresh
            // that follows also reaches this view model, whose Refresh then clears all contracts.
            ProvisionViewModel.Provision.AccidentInsuranceDetails = null;
            accidentInsurances = null;
            earnedIncomeDetails = null;
            parent.DetailVms.ForEach(dvm => dvm.Refresh());
        }

        private void AddContract(BusinessObjects.Provision.AccidentInsurance.AccidentInsurance accidentInsurance, bool isNewContract)
        {
            if (isNewContract)
            {
                // When this collection is the same instance as accidentInsurances, the new
                // record's employment disappears from AvailableEmployments in the refresh below.
                ProvisionViewModel.Provision.AccidentInsuranceDetails.AccidentInsurances.Add(accidentInsurance);
            }

            var contractVm = new UVGZContractViewModel(this, accidentInsurance);
            Contracts.Add(contractVm);
            SelectedContract = contractVm;
            // Recomputed so the accept command's CanAddItem reflects the employment just used.
            RefreshAvailableEmployments();
        }

        private void RefreshAvailableEmployments()
        {
            AvailableEmployments.Clear();
            // Compares Employment references rather than ids. Records whose employment was never
            // resolved contribute null, which matches no employment.
            var existingEmployments = accidentInsurances.Select(ed => ed.Employment).ToList();
            var availableEmployments = earnedIncomeDetails.Employments.Where(e => !existingEmployments.Contains(e)).ToList();
            AvailableEmployments.AddRange(availableEmployments);
        }

        private void ClearContracts()
        {
            // Each view model is disposed before the list is cleared, because Clear alone would
            // drop them without releasing them.
            Contracts.ForEach(c => c.Dispose());
            Contracts.Clear();
            SelectedContract = null;
        }

        /// <summary>
        /// Every assignment to SelectedContract goes through here, which keeps SelectedContracts
        /// holding just this one item and raises the whole group.
        /// </summary>
        private void SelectedUVGZContractChanged(UVGZContractViewModel value)
        {
            selectedContract = value;
            SelectedContracts.Clear();
            if (selectedContract != null)
            {
                SelectedContracts.Add(selectedContract);
            }
            RaisePropertyChangedForGroup(CONTRACT_GROUP);
        }

        public override void Dispose()
        {
            // Disposes only the contract view models; the shared records and collections stay
            // untouched.
            foreach (var contract in Contracts)
            {
                contract.Dispose();
            }
        }
    }
}
