/*
 * Backs the third-pillar edit page, which holds a list of bank-account and life-insurance
 * contracts that mirrors the accounts and policies of a ThirdPillarDetails object. Contracts are
 * added through a popup: the accept command reads SelectedContractType and ContractDescription,
 * creates the business object, appends it to the details and wraps it in a view model. Refresh
 * syncs the Contracts list with the details, keeping wrappers whose id still matches, creating
 * missing ones and disposing stale ones. CreateAndInitializeDetails builds the details on demand
 * and moves any overridden third-pillar totals into one default policy, while ResetDetail detaches
 * them and refreshes every detail of the parent.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar.Contracts;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar
{
    public class DetailVmThirdPillar : DetailVm
    {
        #region Fields and Properties

        /// <summary>
        /// Used only by ResetDetail, to refresh every detail of the same person.
        /// </summary>
        private readonly PersonEditVm parent;
        private ThirdPillarDetails thirdPillarDetails;
        /// <summary>
        /// Supplies both the ordered list of contract types shown in the popup and the fallback
        /// description for a new contract.
        /// </summary>
        private readonly ProductTypeLocalizer productTypeLocalizer = new ProductTypeLocalizer();

        /// <summary>
        /// Holds at most the selected contract, and only when it is a bank account, so the view can
        /// bind a single typed item.
        /// </summary>
        public ObservableCollection<ContractBankAccountViewModel> BankAccountContracts { get; } =
            new ObservableCollection<ContractBankAccountViewModel>();

        /// <summary>
        /// Holds at most the selected contract, and only when it is a policy, in the same way as
        /// BankAccountContracts.
        /// </summary>
        public ObservableCollection<ContractPolicyViewModel> PolicyContracts { get; } =
            new ObservableCollection<ContractPolicyViewModel>();

        public Collection<EnumLocalized<ThirdPillarProductType>> AvailableContractTypes { get; } =
            new Collection<EnumLocalized<ThirdPillarProductType>>();

        /// <summary>
        /// The full list of contract wrappers of both kinds, in insertion order.
        /// </summary>
        public ObservableCollection<ContractViewModelBase> Contracts { get; } =
            new ObservableCollection<ContractViewModelBase>();

        public override PillarType Pillar { get; } = PillarType.ThirdPillar;
        #endregion

        #region Constructor

        public DetailVmThirdPillar(
            PersonEditVm parent,
            ProvisionViewModel provisionViewModel,
            ThirdPillarDetails thirdPillarDetails)
            : base(provisionViewModel, DetailContentType.ThirdPillar)
        {
            this.parent = parent;
            // The type list is filled once here and never changes afterwards.
            AvailableContractTypes.AddRange(productTypeLocalizer.GetLocalizedEnumListOrderBySequence());

            // The assignments run inside the disposable scope returned by RecalcDelayed, which is
            // disposed when the block ends.
            using (RecalcDelayed())
            {
                ProvisionViewModel = provisionViewModel;
                this.thirdPillarDetails = thirdPillarDetails;
            }
        }

        #endregion

        #region Commands

        private ICommand acceptCommand;

        public ICommand AcceptCommand
        {
            get
            {
                // Created on first access and then reused; passing null as the second argument
                // leaves the command always executable.
                return acceptCommand ??
                       (acceptCommand = new RelayCommand(param => AddNewContract(), null));
            }
        }

        private ICommand cancelCommand;

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(param => Cancel(), null)); }
        }

        private ICommand popupOpenCommand;

        public ICommand PopupOpenCommand
        {
            get
            {
                return popupOpenCommand ??
                       (popupOpenCommand = new RelayCommand(param => OpenPopup(), null));
            }
        }

        #endregion

        #region Popup related functions

        /// <summary>
        /// Setting IsPopupOpen already raises its change notification, so the notification is
        /// raised a second time here.
        /// </summary>
        private void OpenPopup()
        {
            IsPopupOpen = true;
            RaisePropertyChanged(() => IsPopupOpen);
        }

        private void Cancel()
        {
            // Closing the popup through the setter already clears the description, and it is then
            // cleared once more.
            IsPopupOpen = false;
            RefreshContractDescription();
        }

        /// <summary>
        /// An unknown type throws before the popup closes, so on failure the popup stays open and
        /// the description is kept.
        /// </summary>
        private void AddNewContract()
        {
            switch (SelectedContractType)
            {
                case ThirdPillarProductType.Bank:
                    AddThirdPillarAccount();
                    break;
                case ThirdPillarProductType.LifeInsurance:
                    AddThirdPillarPolicy();
                    break;
                default:
                    throw new InvalidEnumArgumentException(
                        Properties.Resources.EditThirdPillarViewModel_AddItem_Add_Third_Pillar_contract);
            }
            IsPopupOpen = false;
            RefreshContractDescription();
        }

        /// <summary>
        /// Text that is null, empty or whitespace falls back to the localized name of the chosen
        /// type, so a new contract always gets a description.
        /// </summary>
        private string GetContractDescription()
        {
            if (!string.IsNullOrWhiteSpace(ContractDescription))
            {
                return ContractDescription;
            }
            return productTypeLocalizer.GetLocalizedString(SelectedContractType);
        }

        private void AddThirdPillarPolicy()
        {
            // The policy is added to the details object held in the field, which is the same
            // object CreateAndInitializeDetails attaches to the provision.
            ThirdPillarPolicy pillarPolicy = BusinessObjectFactory.CreateThirdPillarPolicy(GetContractDescription());
            thirdPillarDetails.ThirdPillarPolicies.Add(pillarPolicy);
            var contract = new ContractPolicyViewModel(this, pillarPolicy);
            Contracts.Add(contract);
            // Selecting the new contract also puts it into PolicyContracts through the
            // SelectedContract setter.
            SelectedContract = contract;
        }

        private void AddThirdPillarAccount()
        {
            ThirdPillarAccount pillarAccount = BusinessObjectFactory.CreateThirdPillarAccount(GetContractDescription());
            thirdPillarDetails.ThirdPillarAccounts.Add(pillarAccount);
            var contract = new ContractBankAccountViewModel(this, pillarAccount);
            Contracts.Add(contract);
            SelectedContract = contract;
        }

        private void RefreshContractDescription()
        {
            // Resets the popup text so the next add starts empty.
            ContractDescription = string.Empty;
            RaisePropertyChanged(() => ContractDescription);
        }

        #endregion
        #region Properties

        public bool IsPartnershipConcubinage
        {
            get
            {
                // Reads the partnership through the variant of the provision, so it reflects the
                // current family data each time it is read.
                return ProvisionViewModel.VariantViewModel.ProvisionVariant.Family.Partnership ==
                       PartnershipType.Concubinage;
            }
        }

        public ProvisionViewModel ProvisionViewModel { get; }

        public ThirdPillarProductType SelectedContractType { get; set; }

        public string ContractDescription { get; set; }

        private ContractViewModelBase selectedContract;

        public ContractViewModelBase SelectedContract
        {
            get { return selectedContract; }

            set
            {
                // Assigning the same instance again does nothing, so the typed collections are not
                // cleared and no notification is raised.
                if (ReferenceEquals(value, selectedContract))
                    return;

                selectedContract = value;
                // Both typed collections are emptied first, so after the assignment at most one of
                // them holds the new value; null or any other subtype leaves both empty.
                PolicyContracts.Clear();
                BankAccountContracts.Clear();
                ContractBankAccountViewModel bankContract = value as ContractBankAccountViewModel;
                if (bankContract != null)
                {
                    BankAccountContracts.Add(bankContract);
                }
                else
                {
                    ContractPolicyViewModel policyContract = value as ContractPolicyViewModel;
                    if (policyContract != null)
                    {
                        PolicyContracts.Add(policyContract);
                    }
                }

                RaisePropertyChanged("SelectedContract");
            }
        }

        private bool isPopupOpen;

        public bool IsPopupOpen
        {
            get { return isPopupOpen; }

            set
            {
                // Closing the popup in any way clears the typed description; opening it keeps it.
                isPopupOpen = value;
                if (!value)
                {
                    RefreshContractDescription();
                }
                RaisePropertyChanged("IsPopupOpen");
            }
        }
        #endregion


        public void RemoveContractThirdPillarAccount(ContractBankAccountViewModel contractBankAccountViewModel)
        {
            // Removal runs inside a RecalcDelayed scope, like the assignments in the constructor.
            using (RecalcDelayed())
            {
                // The index is taken before removal so the neighbour can be selected afterwards.
                int index = Contracts.IndexOf(contractBankAccountViewModel);
                var previouslySelected = SelectedContract;

                contractBankAccountViewModel.Dispose();
                // The account is removed from the details reached through the provision, not from
                // the thirdPillarDetails field.
                ProvisionViewModel.Provision.ThirdPillarDetails.ThirdPillarAccounts.Remove(
                    contractBankAccountViewModel.ThirdPillarAccount);

                Contracts.Remove(contractBankAccountViewModel);

                // Only a removed selection is replaced. Example: removing the selected item at
                // index 2 selects the one now at index 1; at index 0 the item that moved to index
                // 0 is selected; an empty list gives null.
                if (contractBankAccountViewModel == previouslySelected)
                    SelectedContract = Contracts.ElementAtOrDefault(Math.Max(0, index - 1));
            }
        }

        public void RemoveContractThirdPillarPolicy(ContractPolicyViewModel contractPolicyViewModel)
        {
            // Does the same as RemoveContractThirdPillarAccount, for policies.
            using (RecalcDelayed())
            {
                int index = Contracts.IndexOf(contractPolicyViewModel);
                var previouslySelected = SelectedContract;

                contractPolicyViewModel.Dispose();
                ProvisionViewModel.Provision.ThirdPillarDetails.ThirdPillarPolicies.Remove(
                    contractPolicyViewModel.ThirdPillarPolicy);

                Contracts.Remove(contractPolicyViewModel);

                if (contractPolicyViewModel == previouslySelected)
                    SelectedContract = Contracts.ElementAtOrDefault(Math.Max(0, index - 1));
            }
        }

        public override void Refresh()
        {
            // With no details, every wrapper is disposed and the list is emptied.
            if (thirdPillarDetails == null)
            {
                ClearContracts();
                return;
            }

            // Snapshots of the current wrappers, taken before new ones are added, so the later
            // removal pass only looks at wrappers that existed before.
            var existingPolicyContract = Contracts.OfType<ContractPolicyViewModel>().ToList();
            var existingBankContract = Contracts.OfType<ContractBankAccountViewModel>().ToList();

            var updatedPolicyContract = new System.Collections.Generic.HashSet<ContractPolicyViewModel>();
            foreach (ThirdPillarPolicy assetMiscellaneous in thirdPillarDetails.ThirdPillarPolicies.ToList())
            {
                // Policies are matched by the wrapper's own Id; SingleOrDefault throws if two
                // wrappers share the id.
                ContractPolicyViewModel exiting =
                    existingPolicyContract.SingleOrDefault(p => p.Id == assetMiscellaneous.Id);
                if (exiting == null)
                {
                    exiting = new ContractPolicyViewModel(this, assetMiscellaneous);
                    Contracts.Add(exiting);
                }
                updatedPolicyContract.Add(exiting);
            }

            var updatedBankContracts = new System.Collections.Generic.HashSet<ContractBankAccountViewModel>();
            foreach (ThirdPillarAccount assetRealEstate in thirdPillarDetails.ThirdPillarAccounts.ToList())
            {
                ContractBankAccountViewModel exiting =
                    existingBankContract.SingleOrDefault(p => p.ThirdPillarAccount.Id == assetRealEstate.Id);
                if (exiting == null)
                {
                    exiting = new ContractBankAccountViewModel(this, assetRealEstate);
                    Contracts.Add(exiting);
                }
                updatedBankContracts.Add(exiting);
            }

            // Any wrapper that existed before but matched no current item is disposed and taken
            // out of Contracts and its typed collection.
            var contractPolicyRemove = new ContractPolicyViewModel[existingPolicyContract.Count];
            existingPolicyContract.CopyTo(contractPolicyRemove, 0);
            foreach (var assetMiscellaneousViewModel in contractPolicyRemove)
            {
                if (updatedPolicyContract.Contains(assetMiscellaneousViewModel)) continue;
                assetMiscellaneousViewModel.Dispose();
                Contracts.Remove(assetMiscellaneousViewModel);
                PolicyContracts.Remove(assetMiscellaneousViewModel);
            }

            var bankAccountsRemove = new ContractBankAccountViewModel[existingBankContract.Count];
            existingBankContract.ToList().CopyTo(bankAccountsRemove, 0);
            foreach (var assetMiscellaneousViewModel in bankAccountsRemove)
            {
                if (updatedBankContracts.Contains(assetMiscellaneousViewModel)) continue;
                assetMiscellaneousViewModel.Dispose();
                Contracts.Remove(assetMiscellaneousViewModel);
                BankAccountContracts.Remove(assetMiscellaneousViewModel);
            }

            // Only an empty selection is filled, with the first contract or null if there is none.
            if (SelectedContract == null)
                SelectedContract = Contracts.FirstOrDefault();
        }

        public override ImageSource NavigationImage
        {
            get { return Icons.IconProvisionAnalysisThirdPillar; }
        }

        public override string Title
        {
            get { return Properties.Resources.DetailThirdPillarTitle; }
        }

        /// <summary>
        /// Dispose only disposes and clears the contract wrappers.
        /// </summary>
        public override void Dispose()
        {
            ClearContracts();
        }

        public override void CreateAndInitializeDetails()
        {
            ProvisionViewModel provisionViewModel = ProvisionViewModel;

            // Details are built only when the provision has none; otherwise the existing details
            // are just synced by Refresh.
            if (provisionViewModel.Provision.ThirdPillarDetails == null)
            {
                thirdPillarDetails = Repository.Instance.ProvisionVariants.CreateThirdPillarDetails();

                // copy pension values
                if (provisionViewModel.ThirdPillarAnnualPremiumTotalOverridden != null ||
                    provisionViewModel.ThirdPillarRetirementCapitalTotalOverridden != null ||
                    provisionViewModel.ThirdPillarDisabilityPensionTotalOverriden != null ||
                    provisionViewModel.ThirdPillarDeathCapitalTotalOverridden != null ||
                    provisionViewModel.ThirdPillarExistingCapitalTotalOverridden != null)
                {
                    // One default policy collects every overridden total, and each total moved
                    // into it is cleared on the provision so it is not counted twice. Example:
                    // with only annual premium and death capital overridden, the policy gets
                    // AnnualPremium and DeathCapitalIllness and only those two provision totals
                    // become null.
                    ThirdPillarPolicy policy = Repository.Instance.ProvisionVariants.CreateThirdPillarPolicy();
                    policy.Description = Properties.Resources.DefaultPolicy;
                    if (provisionViewModel.ThirdPillarAnnualPremiumTotalOverridden != null)
                    {
                        policy.AnnualPremium = provisionViewModel.ThirdPillarAnnualPremiumTotalOverridden;
                        provisionViewModel.Provision.ThirdPillarAnnualPremiumTotal = null;
                    }

                    if (provisionViewModel.ThirdPillarExistingCapitalTotalOverridden != null)
                    {
                        policy.SurrenderValue = provisionViewModel.ThirdPillarExistingCapitalTotalOverridden;
                        provisionViewModel.Provision.ThirdPillarExistingCapitalTotal = null;
                    }

                    if (provisionViewModel.ThirdPillarRetirementCapitalTotalOverridden != null)
                    {
                        policy.RetirementCapitalGuaranteed =
                            provisionViewModel.ThirdPillarRetirementCapitalTotalOverridden;
                        provisionViewModel.Provision.ThirdPillarRetirementCapitalTotal = null;
                    }

                    if (provisionViewModel.ThirdPillarDisabilityPensionTotalOverriden != null)
                    {
                        policy.DisabilityCapitalYearlyAmountIllness =
                            provisionViewModel.ThirdPillarDisabilityPensionTotalOverriden;
                        provisionViewModel.Provision.ThirdPillarDisabilityPensionTotal = null;
                    }

                    if (provisionViewModel.ThirdPillarDeathCapitalTotalOverridden != null)
                    {
                        policy.DeathCapitalIllness = provisionViewModel.ThirdPillarDeathCapitalTotalOverridden;
                        provisionViewModel.Provision.ThirdPillarDeathCapitalTotal = null;
                    }

                    thirdPillarDetails.ThirdPillarPolicies.Add(policy);
                }

                // The new details are attached to the provision only after the default policy is
                // added.
                provisionViewModel.Provision.ThirdPillarDetails = thirdPillarDetails;
            }

            // Runs in both cases, so new or existing details get their wrappers.
            Refresh();
        }

        public override void ResetDetail()
        {
            // Both the provision and the field are cleared, so the following Refresh of this
            // detail takes the empty path and disposes all contracts.
            ProvisionViewModel.Provision.ThirdPillarDetails = null;
            thirdPillarDetails = null;

            // Every detail of the same person is refreshed, this one included.
            parent.DetailVms.ForEach(dvm => dvm.Refresh());
        }

        private void ClearContracts()
        {
            // Each wrapper is disposed before the list is emptied.
            Contracts.ForEach(c => c.Dispose());
            Contracts.Clear();
            // Setting the selection to null also empties both typed collections when a contract
            // was selected; they are cleared again below for the case where it was already null.
            SelectedContract = null;
            BankAccountContracts.Clear();
            PolicyContracts.Clear();
        }

        public override bool HasDetails
        {
            // Read from the provision rather than the field, so it turns false as soon as
            // ResetDetail detaches the details.
            get { return ProvisionViewModel.Provision.ThirdPillarDetails != null; }
        }
    }
}
