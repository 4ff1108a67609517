/*
 * Wraps one third-pillar contract of a person so it can be edited, and shows the matching figures
 * from the variant's last calculation result. Editable setters write through to the
 * Providence3ARoiContract inside a VariantViewModel.RecalcDelayed() scope. Result properties read
 * from contractResult, which is replaced whenever the variant raises ResultChanged. The handler
 * for that event then refreshes both property groups. The constructor subscribes to that event and
 * Dispose unsubscribes. Initialize builds the 3a and 3b product lists from settings and restores
 * the selection from the stored product ids. Commands insert a new contract right after this one,
 * or remove this one while others remain.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.IxsaNia.View.Properties;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Items;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi;
#endregion
namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.IxsaNia.View.Properties.Resources;

    public class ContractViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        #region Fields

        /// <summary>
        /// Result for this contract from the variant's latest calculation; set to null by
        /// VariantViewModelResultChanged when the variant, person or contract has no matching
        /// result.
        /// </summary>
        private Providence3ARoiContractResult contractResult;

        /// <summary>
        /// Group names used by the PropertyChangedGroup attributes: CONTRACT marks properties
        /// backed by the contract, CONTRACT_RESULT those backed by contractResult.
        /// </summary>
        private const string CONTRACT = "Contract";
        private const string CONTRACT_RESULT = "contractResult";

        #endregion
        #region Constructors

        /// <summary>
        /// All three arguments are required. VariantViewModel and PersonViewModel must be assigned
        /// before Initialize runs, because the product setters open RecalcDelayed scopes on the
        /// variant and InitializeDescription reads the person's contract list.
        /// </summary>
        public ContractViewModel(Providence3ARoiContract contract, VariantViewModel variantViewModel, PersonViewModel personViewModel)
        {
            if (contract == null)
            {
                throw new ArgumentNullException("contract");
            }

            if (variantViewModel == null)
            {
                throw new ArgumentNullException("variantViewModel");
            }

            if (personViewModel == null)
            {
                throw new ArgumentNullException("personViewModel");
            }

            Contract = contract;
            PersonViewModel = personViewModel;
            VariantViewModel = variantViewModel;
            // Detached again in Dispose; until then the variant's event holds a reference to this
            // instance and keeps updating it.
            VariantViewModel.ResultChanged += VariantViewModelResultChanged;

            Initialize();
        }
        #endregion
        #region ViewModelProperties
        private RelayCommand newContractCmd;
        public ICommand NewContractCommand
        {
            // Created on first access and cached, so bindings always get the same command
            // instance.
            get { return newContractCmd ?? (newContractCmd = new RelayCommand(p => AddNewContract())); }
        }

        private RelayCommand deleteContractCmd;
        public ICommand DeleteContractCommand
        {
            // CanDeleteContract enables deletion only while the person has more than one contract,
            // so the last contract cannot be removed.
            get { return deleteContractCmd ?? (deleteContractCmd = new RelayCommand(p => DeleteContract(), CanDeleteContract)); }
        }
        [PropertyChangedGroup(CONTRACT)]
        public bool IsProductTypeBank
        {
            // False when no product is selected or the selection carries no product.
            get { return Selected3AProduct != null && Selected3AProduct.Product != null && Selected3AProduct.Product.ProductType == ThirdPillarProductType.Bank; }
        }

        public ObservableCollection<ProductItemViewModel> Products3A { get; set; }
        public ObservableCollection<ProductItemViewModel> Products3B { get; set; }

        private ProductItemViewModel selected3AProduct;
        [PropertyChangedGroup(CONTRACT)]
        public ProductItemViewModel Selected3AProduct
        {
            get { return selected3AProduct; }
            // Clears the inputs that do not apply to the chosen product type. Bank products keep
            // only the overridden yield rate, non-bank products keep only the surplus and
            // guaranteed capitals, and an empty selection clears all three. The inputs are cleared
            // through their properties, so each one raises its own change notification.
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    selected3AProduct = value;

                    if (value == null || value.Product == null)
                    {
                        ExpectedYieldRateOverridden = null;
                        SurplusMaturityCapital = null;
                        GuaranteedMaturityPayment = null;
                    }
                    else if (value.Product.ProductType != ThirdPillarProductType.Bank)
                    {
                        ExpectedYieldRateOverridden = null;
                    }
                    else
                    {
                        SurplusMaturityCapital = null;
                        GuaranteedMaturityPayment = null;
                    }

                    Contract.ProductA = value == null ? null : value.Product;
                    // Guid.Empty marks "no product" both for a null selection and for an item
                    // without a product.
                    Contract.ProductAId = value == null || value.Product == null ? Guid.Empty : value.Product.Id;
                }
            }
        }

        private ProductItemViewModel selected3BProduct;
        public ProductItemViewModel Selected3BProduct
        {
            get { return selected3BProduct; }
            // A null value clears both ProductB and ProductBId on the contract.
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    selected3BProduct = value;
                    Contract.ProductB = value == null ? null : value.Product;
                    Contract.ProductBId = value == null ? Guid.Empty : value.Product.Id;
                }

                RaisePropertyChanged("Selected3BProduct");
            }
        }

        [PropertyChangedGroup(CONTRACT)]
        public bool IncludingReinvestment
        {
            get { return Contract.IncludingReinvestment; }
            // Turning reinvestment on selects the first 3b product, which stays null if the list
            // is empty. Turning it off clears the 3b product and any 3b yield override.
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.IncludingReinvestment = value;

                    if (value)
                    {
                        Selected3BProduct = Products3B.FirstOrDefault();
                    }
                    else
                    {
                        Selected3BProduct = null;
                        Contract.ExpectedYieldRateB = null;
                    }
                }

                RaisePropertyChanged("IncludingReinvestment");
            }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? ExpectedYieldRate3B
        {
            get { return contractResult.ExpectedYieldRate3B; }
        }

        /// <summary>
        /// Setting null removes the override; IsExpectedYieldRate3BOverridden then reports false.
        /// </summary>
        [PropertyChangedGroup(CONTRACT)]
        public decimal? ExpectedYieldRate3BOverridden
        {
            get { return Contract.ExpectedYieldRateB; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.ExpectedYieldRateB = value;
                    RaisePropertyChanged("ExpectedYieldRate3BOverridden");
                }
            }
        }

        [PropertyChangedGroup(CONTRACT)]
        public bool IsExpectedYieldRate3BOverridden
        {
            get { return Contract.ExpectedYieldRateB.HasValue; }
        }

        public VariantViewModel VariantViewModel { get; set; }
        public PersonViewModel PersonViewModel { get; protected set; }
        public Providence3ARoiContract Contract { get; protected set; }

        #region Result of Calculation

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? YearlyTaxSavings
        {
            get { return contractResult.YearlyTaxSavings; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public int? ExpirationYear
        {
            get { return contractResult.ExpiryYear; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? TotalMaturityPayment
        {
            get { return contractResult.TotalCapitalExpected; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? RatedefiningCapital
        {
            get { return contractResult.RatedefiningCapital; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? ProvidenceCapitalTaxes
        {
            get { return contractResult.ProvidenceCapitalTaxes; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? NetAmountAfterTaxes
        {
            get { return contractResult.NetCapital; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? NetYieldAfterTaxes
        {
            get { return contractResult.NetYieldRate; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public int? ExpirationCount
        {
            get { return contractResult.Duration; }
        }

        [PropertyChangedGroup(CONTRACT)]
        public decimal YearlyPayment
        {
            get { return Contract.YearlyPayment; }
            // The value is capped by CoerceYearlyPaymentValue before it is stored. If the person's
            // reset flag is set and the entered raw value is positive, the flag is cleared.
            // YearlyPayment is then raised on every contract of the person, so their validation
            // message from the indexer disappears together.
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    var coercedValue = CoerceYearlyPaymentValue(value);

                    if (PersonViewModel.IsYearlyPaymentReseted && value > 0)
                    {
                        PersonViewModel.IsYearlyPaymentReseted = false;
                        PersonViewModel.Contracts.ForEach(c => c.RaisePropertyChanged(() => YearlyPayment));
                    }

                    Contract.YearlyPayment = coercedValue;
                }

                RaisePropertyChanged("YearlyPayment");
            }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal ExpectedYieldRate
        {
            // A missing result or rate is shown as 0 instead of null.
            get { return contractResult.ExpectedYieldRate.GetValueOrDefault(); }
        }

        [PropertyChangedGroup(CONTRACT)]
        public decimal? ExpectedYieldRateOverridden
        {
            get { return Contract.ExpectedYieldRateA; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.ExpectedYieldRateA = value;
                    RaisePropertyChanged("ExpectedYieldRateOverridden");
                }
            }
        }

        [PropertyChangedGroup(CONTRACT)]
        public bool IsExpectedYieldRateOverridden
        {
            get { return Contract.ExpectedYieldRateA.HasValue; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public int? ExpirationAge
        {
            get { return contractResult.ExpirationAge; }
        }

        [PropertyChangedGroup(CONTRACT)]
        public int? ExpirationAgeOverridden
        {
            get { return Contract.ExpirationAge; }
            // The stored age is clamped by CoerceExpirationAge and becomes null whenever that
            // method cannot compute a range.
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.ExpirationAge = CoerceExpirationAge(value);
                }

                RaisePropertyChanged("ExpirationAgeOverridden");
            }
        }

        public bool IsExpirationAgeOverridden
        {
            // Constant false regardless of Contract.ExpirationAge.
            get { return false; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? PrimeNet
        {
            get { return contractResult.NetPaymentPerYear; }
        }

        [PropertyChangedGroup(CONTRACT)]
        public decimal StartingCapital
        {
            get { return Contract.StartingCapital; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.StartingCapital = value;
                }

                RaisePropertyChanged("StartingCapital");
            }
        }

        [PropertyChangedGroup(CONTRACT)]
        public decimal? GuaranteedMaturityPayment
        {
            get { return Contract.GuaranteedMaturityCapital; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.GuaranteedMaturityCapital = value;
                }

                RaisePropertyChanged("GuaranteedMaturityPayment");
            }
        }

        [PropertyChangedGroup(CONTRACT)]
        public decimal? SurplusMaturityCapital
        {
            get { return Contract.SurplusMaturityCapital; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Contract.SurplusMaturityCapital = value;
                }

                RaisePropertyChanged("SurplusMaturityCapital");
            }
        }

        #endregion

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? OtherCapitalPayment
        {
            get { return contractResult.OtherCapitalsSameYearLeading; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? OtherCapitalPaymentSecond
        {
            get { return contractResult.OtherCapitalsSameYearSecond; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? ReinvestmentCapital
        {
            get { return contractResult.ReinvestmentCapital; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? RatedefiningCapitalFederal
        {
            get { return contractResult.RatedefiningCapitalFederal; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? TotalCapitalInclReinvestment
        {
            get { return contractResult.TotalCapitalInclReinvestment; }
        }

        [PropertyChangedGroup(CONTRACT_RESULT)]
        public decimal? NetYieldRateAfterReinvestment
        {
            get { return contractResult.NetYieldRateAfterReinvestment; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Command predicate for DeleteContractCommand; the parameter is ignored.
        /// </summary>
        private bool CanDeleteContract(object obj)
        {
            return PersonViewModel.Contracts.Count > 1;
        }

        public string Description
        {
            get { return Contract.Description; }

            set
            {
                Contract.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Only detaches the ResultChanged handler. DeleteContract calls it before removing this
        /// instance from the list.
        /// </summary>
        public void Dispose()
        {
            VariantViewModel.ResultChanged -= VariantViewModelResultChanged;
        }

        /// <summary>
        /// Public entry to the base class's group notification, so code outside this class can
        /// refresh a whole group by name.
        /// </summary>
        public void RaisePropertyChangedGroup(string groupName)
        {
            RaisePropertyChangedForGroup(groupName);
        }

        /// <summary>
        /// Per-property validation. YearlyPayment reports the limitation message as long as the
        /// person's reset flag is set. All other columns, and YearlyPayment once the flag is
        /// cleared, fall through to the base implementation.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == PropertyHelper<ContractViewModel>.GetPropertyName(x => x.YearlyPayment))
                {
                    if (PersonViewModel.IsYearlyPaymentReseted)
                    {
                        return Resources.ContractYearlyPaymentLimitationErrorMessage;
                    }
                }

                return base[columnName];
            }
        }

        /// <summary>
        /// Product lists must be filled before a selection is restored. A stored ProductAId is
        /// looked up first, and SingleOrDefault expects at most one product per id. If the id is
        /// unknown or empty, the first 3a product is taken, and the setter overwrites the stored id
        /// with it. Because the setter also clears the inputs that do not fit the product type, a
        /// loaded bank contract loses its surplus and guaranteed capitals here.
        /// </summary>
        private void Initialize()
        {
            InitializeDescription();
            var products = SettingsHelper.Instance.Products;

            // Find pillar 3a and 3b products
            Products3A = new ObservableCollection<ProductItemViewModel>();
            foreach (var product in products.Where(p => p.PillarType == ThirdPillarType.ThirdPillarA))
            {
                Products3A.Add(new ProductItemViewModel(product));
            }

            if (Selected3AProduct == null && Contract.ProductAId != Guid.Empty)
            {
                Selected3AProduct = Products3A.SingleOrDefault(p => p.Product.Id == Contract.ProductAId);
            }

            if (Selected3AProduct == null)
            {
                Selected3AProduct = Products3A.FirstOrDefault();
            }

            Products3B = new ObservableCollection<ProductItemViewModel>();
            foreach (var product in products.Where(p => p.PillarType == ThirdPillarType.ThirdPillarB))
            {
                Products3B.Add(new ProductItemViewModel(product));
            }

            if (Selected3BProduct == null && Contract.ProductBId != Guid.Empty)
            {
                // If the stored 3b id is not found, the setter runs with null and resets
                // ProductBId to Guid.Empty.
                Selected3BProduct = Products3B.SingleOrDefault(p => p.Product.Id == Contract.ProductBId);
            }

            // A default 3b product is only chosen when the contract includes reinvestment;
            // otherwise the 3b selection stays empty.
            if (Selected3BProduct == null && Contract.IncludingReinvestment)
            {
                Selected3BProduct = Products3B.FirstOrDefault();
            }
        }

        /// <summary>
        /// Keeps an existing description. Otherwise it formats the resource text with a counter
        /// from 1 and picks the first result no other contract of the person uses, ignoring case.
        /// For example, with names for 1 and 2 already taken, the loop stops at 3. A new contract
        /// is not yet in the list when this runs.
        /// </summary>
        private void InitializeDescription()
        {
            if (!string.IsNullOrEmpty(Contract.Description))
            {
                return;
            }

            int count = 1;
            string name;
            do
            {
                name = string.Format(CultureInfo.CurrentCulture, Resources.ContractDescription, count++);
            }
            while (PersonViewModel.Contracts.Any(a => string.Equals(a.Description, name, StringComparison.CurrentCultureIgnoreCase)));

            Contract.Description = name;
        }

        /// <summary>
        /// Builds and registers the new contract inside both scopes, then shows the confirmation
        /// message after they have closed.
        /// </summary>
        private void AddNewContract()
        {
            using (var p = ProgressIndicator.ShowProgressIndicator(null))
            using (VariantViewModel.RecalcDelayed())
            {
                #region Add new Contract

                Providence3ARoiContract contract = Repository.Instance.Providence3aRoiVariants.CreateProvidence3ARoiContract();
                // Example: with sequences 1, 2 and 3, adding after 1 gives the new contract 2.
                // ResetContractsSequence(2) then moves the old 2 to 3 and the old 3 to 4. The new
                // contract is not renumbered because it is not yet in the list.
                contract.Sequence = Contract.Sequence + 1;
                ResetContractsSequence(contract.Sequence);

                Repository.Instance.Providence3aRoiVariants.AddProvidence3ARoiContractToPerson(PersonViewModel.RoiPerson, contract);
                int index = PersonViewModel.Contracts.IndexOf(this);
                var contractVM = new ContractViewModel(contract, VariantViewModel, PersonViewModel);
                // Inserting at index + 1 places the new view model directly after this one,
                // matching its sequence.
                PersonViewModel.Contracts.Insert(index + 1, contractVM);

                #endregion
            }

            LocalizableString message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ContractAddedMessage);

            NotificationService.Instance.ShowMessage(message, TaxModuleManager.Instance.ActiveModule.Id);
        }

        private void DeleteContract()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                // Unsubscribing first means the removed instance no longer reacts to result
                // changes once it leaves the list and the repository.
                Dispose();
                PersonViewModel.Contracts.Remove(this);
                Repository.Instance.Providence3aRoiVariants.RemoveProvidence3ARoiCapitalContractFromPerson(PersonViewModel.RoiPerson, Contract);
            }
        }

        /// <summary>
        /// Walks the contracts in sequence order and renumbers every one at or above the given
        /// value consecutively from sequence + 1. For example, with sequences 1 and 5 and an
        /// argument of 2, the 5 becomes 3.
        /// </summary>
        private void ResetContractsSequence(int sequence)
        {
            foreach (var contract in PersonViewModel.Contracts.OrderBy(d => d.Contract.Sequence))
            {
                if (contract.Contract.Sequence >= sequence)
                {
                    contract.Contract.Sequence = ++sequence;
                }
            }
        }

        /// <summary>
        /// Finds this person's result by RoiPerson.Id and then this contract's result by
        /// Contract.Id, both with SingleOrDefault. Any missing level leaves the result null. Both
        /// groups are refreshed afterwards, so contract-backed flags and result figures update
        /// together.
        /// </summary>
        private void VariantViewModelResultChanged(object sender, EventArgs e)
        {
            Providence3ARoiContractResult result = null;

            if (VariantViewModel.Result != null)
            {
                Providence3ARoiPersonResult personResult = VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.PersonId == PersonViewModel.RoiPerson.Id);

                if (personResult != null)
                {
                    result = personResult.ContractResults.SingleOrDefault(p => p.ContractId == Contract.Id);
                }
            }

            contractResult = result;

            RaisePropertyChangedGroup(CONTRACT);
            RaisePropertyChangedGroup(CONTRACT_RESULT);
        }

        /// <summary>
        /// Caps the payment so that this contract, the person's other 3a contracts and the existing
        /// 3a payment together stay within the person's maximum for the current partnership.
        /// Without an income variant the result is 0.
        /// </summary>
        private decimal CoerceYearlyPaymentValue(decimal currentYearlyPayment)
        {
            decimal result = currentYearlyPayment;

            if (VariantViewModel.IncomeVariant != null)
            {
                PartnershipType partnership = CommonHelper.GetPartnership(VariantViewModel.IncomeVariant.Family, VariantViewModel.IncomeVariant.Partnership);
                decimal maximalThirdPillarContribution = PersonViewModel.GetMaxThirdPillarContribution(partnership);
                decimal yearlyPayment = PersonViewModel.RoiPerson.Providence3AContracts.Where(c => c.Id != Contract.Id).Sum(c => c.YearlyPayment);
                decimal? payment3AExisting = PersonViewModel.Result.Payment3AExisting;
                // A null existing 3a payment counts as 0, while the other contracts are still
                // counted in full.
                decimal payment3A = yearlyPayment + payment3AExisting.GetValueOrDefault();

                // Example: maximum 7000, other contracts 3000 and existing 1000 leave 3000, so an
                // entry of 5000 becomes 3000. If the others already exceed the maximum, Math.Max
                // returns 0 instead of a negative amount.
                if (payment3A + currentYearlyPayment > maximalThirdPillarContribution)
                {
                    result = Math.Max(0, maximalThirdPillarContribution - payment3A);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Returns null when there is no income variant, no selected gender, no date of birth or no
        /// input. Otherwise it clamps the input to the range that Providence3ARoiLogic gives for
        /// gender, variant year and birth date. For example, with a range of 60 to 70, an input of
        /// 58 becomes 60 and 72 becomes 70.
        /// </summary>
        public int? CoerceExpirationAge(int? currentExpirationAge)
        {
            if (PersonViewModel.VariantViewModel.IncomeVariant != null)
            {
                GenderType? gender = PersonViewModel.SelectedGender;

                if (gender.HasValue && PersonViewModel.DateOfBirth.HasValue)
                {
                    MinMaxValue range = Providence3ARoiLogic.GetExpirationRange(gender.Value, VariantViewModel.IncomeVariant.Year, PersonViewModel.DateOfBirth.Value);

                    if (currentExpirationAge.HasValue)
                    {
                        if (currentExpirationAge.Value < range.MinValue)
                        {
                            return range.MinValue;
                        }

                        if (currentExpirationAge.Value > range.MaxValue)
                        {
                            return range.MaxValue;
                        }

                        return currentExpirationAge;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Re-applies the clamp to the stored age against the person's current data and notifies
        /// the overridden property. It writes to the contract directly, without opening a
        /// RecalcDelayed scope.
        /// </summary>
        public void ValidateExpirationAge()
        {
            Contract.ExpirationAge = CoerceExpirationAge(Contract.ExpirationAge);
            RaisePropertyChanged(() => ExpirationAgeOverridden);
        }

        #endregion
    }
}
