/*
 * Wraps a ThirdPillarAccount business object for WPF editing. Each editable setter writes straight
 * to the account inside a RecalcDelayed scope and then raises its change notification. The
 * read-only result figures are taken from the Result dependency property. Initialize, called from
 * the constructor, subscribes to changes of the parent's ProvisionViewModel.Result. On each change
 * the handler finds this account's entry by Id and refreshes every property in the "Result" group.
 * Dispose removes that subscription, and choosing a product copies its settings onto the account
 * through the normal setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using System.ComponentModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar.Contracts
{
    public class ContractBankAccountViewModel : ContractViewModelBase
    {
        /// <summary>
        /// Group name that ties the four result-derived properties together, so a single
        /// RaisePropertyChangedForGroup call in EditProvisionResultChanged refreshes all of them.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        /// <summary>
        /// Holds this account's calculated result and defaults to null, so the derived figures
        /// below read null until the first provision result arrives.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<ContractBankAccountViewModel>.GetPropertyName(p => p.Result),
            typeof(ThirdPillarAccountResult),
            typeof(ContractBankAccountViewModel),
            new PropertyMetadata(null));

        /// <summary>
        /// Kept in a field so the subscription, the validation calls and RemoveContract can all
        /// reach ProvisionViewModel and the parent's removal method.
        /// </summary>
        private readonly DetailVmThirdPillar parent;
        /// <summary>
        /// Cache for ProductList, filled on first access.
        /// </summary>
        private List<ThirdPillarProductItemViewModel> productList;

        public ContractBankAccountViewModel(DetailVmThirdPillar parent, ThirdPillarAccount thirdPillarAccount)
            : base(parent)
        {
            this.parent = parent;
            this.ThirdPillarAccount = thirdPillarAccount;
            this.Initialize();
        }

        public ThirdPillarAccount ThirdPillarAccount { get; }

        /// <summary>
        /// These derived values carry no setter of their own and return null while Result is null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? LiquidationAge => this.Result?.ExpirationAgeRegular;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? EndCapital => this.Result?.RetirementCapital.Capital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? Taxes => this.Result?.RetirementCapital.Taxes;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetCapital => this.Result?.RetirementCapital.NetCapital;

        public override string Description
        {
            get { return this.ThirdPillarAccount.Description; }
            set
            {
                this.ThirdPillarAccount.Description = value;
                this.RaisePropertyChanged(nameof(this.Description));
                // DescriptionLong is raised as well, so bindings to it reread the new description.
                this.RaisePropertyChanged(() => this.DescriptionLong);
            }
        }

        public decimal AnnualContribution
        {
            get { return this.ThirdPillarAccount.AnnualContribution; }
            set
            {
                // The assignment and its notification run inside the scope returned by
                // RecalcDelayed, and the using block disposes that scope even if the setter
                // throws.
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.AnnualContribution = value;
                    this.RaisePropertyChanged(nameof(this.AnnualContribution));
                }
            }
        }

        public decimal ExistingCapital
        {
            get { return this.ThirdPillarAccount.ExistingCapital; }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.ExistingCapital = value;
                    this.RaisePropertyChanged(nameof(this.ExistingCapital));
                }
            }
        }

        public decimal InterestRate
        {
            get { return this.ThirdPillarAccount.InterestRate; }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.InterestRate = value;
                    this.RaisePropertyChanged(nameof(this.InterestRate));
                }
            }
        }

        public override bool IsPillar3A
        {
            get { return this.ThirdPillarAccount.IsPillar3a; }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.IsPillar3a = value;
                    // The whole provision variant is validated before notifying, because switching
                    // between 3a and 3b can change values tied to retirement dates.
                    // LiquidationDate and DescriptionLong are raised as well.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(this.parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    this.RaisePropertyChanged(() => this.LiquidationDate);
                    this.RaisePropertyChanged(() => this.DescriptionLong);
                    this.RaisePropertyChanged(nameof(this.IsPillar3A));
                }
            }
        }

        public override bool IsExisting
        {
            get { return this.ThirdPillarAccount.IsExisting; }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.IsExisting = value;
                    this.RaisePropertyChanged(nameof(this.IsExisting));
                }
            }
        }

        public ThirdPillarProductItemViewModel SelectedThirdPillarThirdPillarProduct
        {
            // The getter always returns null, so a bound selector shows no selection and acts only
            // as a trigger for the setter.
            get { return null; }

            set
            {
                // Each public setter below opens its own nested RecalcDelayed scope. A null value
                // throws when its Product is read. For example, a product whose PillarType is
                // ThirdPillarA sets IsPillar3A to true, which also runs the retirement-date
                // validation.
                using (this.RecalcDelayed())
                {
                    this.IsPillar3A = value.Product.PillarType == ThirdPillarType.ThirdPillarA;
                    this.InterestRate = value.Product.YieldMan;
                    this.ProductDescription = value.Description;
                    this.ProductTemplateId = value.TemplateId;
                }
            }
        }

        public Guid? ProductTemplateId
        {
            get { return this.ThirdPillarAccount.ProductTemplateId; }

            set
            {
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.ProductTemplateId = value;
                    this.RaisePropertyChanged(nameof(this.ProductTemplateId));
                }
            }
        }

        public string ProductDescription
        {
            get { return this.ThirdPillarAccount.ProductDescription; }

            set
            {
                using (this.RecalcDelayed())
                {
                    this.ThirdPillarAccount.ProductDescription = value;
                    this.RaisePropertyChanged(nameof(this.ProductDescription));
                }
            }
        }

        /// <summary>
        /// Built once from the configured products, keeping only the Bank type and wrapping each
        /// one. Later changes to SettingsHelper products are not picked up after the first read.
        /// </summary>
        public List<ThirdPillarProductItemViewModel> ProductList => this.productList ??
                                                                    (this.productList = SettingsHelper.Instance.Products
                                                                        .Where(p => p.ProductType == ThirdPillarProductType.Bank)
                                                                        .Select(p => new ThirdPillarProductItemViewModel(p))
                                                                        .ToList());

        /// <summary>
        /// Set only in Initialize, from the settings flag that enables the product view.
        /// </summary>
        public bool ProductValuesEnabled { get; private set; }

        public DateTime? ReportingDate
        {
            get { return this.ThirdPillarAccount.ReportingDate; }
            set
            {
                using (this.RecalcDelayed())
                {
                    // Only the date part is stored, so any time of day is dropped, and null stays
                    // null.
                    this.ThirdPillarAccount.ReportingDate = value?.Date;
                    this.RaisePropertyChanged(nameof(this.ReportingDate));
                }
            }
        }

        public DateTime? LiquidationDate
        {
            get { return this.ThirdPillarAccount.LiquidationDate; }
            set
            {
                using (this.RecalcDelayed())
                {
                    // As with IsPillar3A, the variant is validated after the date is stored,
                    // because other values depend on retirement dates.
                    this.ThirdPillarAccount.LiquidationDate = value?.Date;
                    BusinessRules.ValidateValuesAffectedByRetirementDates(this.parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    this.RaisePropertyChanged(nameof(this.LiquidationDate));
                }
            }
        }

        /// <summary>
        /// Detaches the value-changed handler. Without this, the descriptor subscription keeps this
        /// instance attached to the parent's ProvisionViewModel.
        /// </summary>
        public override void Dispose()
        {
            this.UnsubscribeEvents();
        }

        public override void RemoveContract()
        {
            using (this.RecalcDelayed())
            {
                // Removal goes through the parent, which owns the contract collection, and runs
                // inside a RecalcDelayed scope.
                this.parent.RemoveContractThirdPillarAccount(this);
            }
        }

        private void Initialize()
        {
            // Runs from the constructor after ThirdPillarAccount is assigned. First throws if
            // AvailableContractTypes is empty.
            using (this.RecalcDelayed())
            {
                this.ProductValuesEnabled = SettingsHelper.Instance.IsProductViewEnabled;
                this.SelectedContractType = this.AvailableContractTypes.First().Value;
                this.SubscribeEvents();
            }
        }

        private void SubscribeEvents()
        {
            // DependencyPropertyDescriptor.AddValueChanged is used to listen to Result on the
            // parent's ProvisionViewModel, because a dependency property raises no ordinary event.
            DependencyPropertyDescriptor
                .FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .AddValueChanged(this.parent.ProvisionViewModel, this.EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor
                .FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .RemoveValueChanged(this.parent.ProvisionViewModel, this.EditProvisionResultChanged);
        }

        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            // A null provision result sets Result to null, which clears the displayed figures.
            // Otherwise Single requires exactly one account result with this account's Id and
            // throws on zero or on duplicates.
            this.Result = this.parent.ProvisionViewModel.Result
                ?.ThirdPillarDetailResult.ThirdPillarAccountResults.Single(tpa => tpa.Id == this.ThirdPillarAccount.Id);

            // Refreshes LiquidationAge, EndCapital, Taxes and NetCapital in one call, since all of
            // them read from Result.
            this.RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// CLR wrapper over ResultProperty. The value is stored in the dependency property system
        /// rather than in a field.
        /// </summary>
        public ThirdPillarAccountResult Result
        {
            get { return (ThirdPillarAccountResult)this.GetValue(ResultProperty); }
            set { this.SetValue(ResultProperty, value); }
        }
    }
}
