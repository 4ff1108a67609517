/*
 * Presents one third-pillar policy object to a WPF edit view and writes each edited field straight
 * back into that policy. Each setter opens a RecalcDelayed using-block and raises change
 * notification before the block is disposed. Waiting periods and durations go through
 * WaitingPeriodHelper before they are stored. Changing the expiration date or the 3a flag reruns
 * an expiration-year business rule, and a new expiration date also fills any benefit expiration
 * dates that are still empty. On construction the view model picks the last available contract
 * type and listens to the parent provision view model's Result dependency property. Each change
 * there pulls this policy's result out by Id and refreshes the result-derived properties until
 * Dispose removes the listener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar.Contracts
{
    /// <summary>
    /// Keeps no copy of the policy's values: every editable property reads from and writes to
    /// ThirdPillarPolicy, so the business object is the only place the data lives.
    /// </summary>
    public class ContractPolicyViewModel : ContractViewModelBase
    {
        /// <summary>
        /// Result is a dependency property, so bindings can observe it; it stays null until the
        /// first provision result is matched to this policy. Its name comes from PropertyHelper
        /// applied to the Result expression, which keeps the registration in step with the property
        /// if it is renamed.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<ContractPolicyViewModel>.GetPropertyName(p => p.Result),
            typeof(ThirdPillarPolicyResult),
            typeof(ContractPolicyViewModel),
            new PropertyMetadata(null));

        /// <summary>
        /// Group key shared by ExpirationAge, Taxes and NetCapital through PropertyChangedGroup.
        /// These getters raise no notification of their own, so EditProvisionResultChanged
        /// refreshes them all at once by raising this group. A new result-derived property needs
        /// the same attribute, or the view will not update it.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        /// <summary>
        /// The base class also receives the parent, but this class keeps its own reference. It uses
        /// it to reach the provision view model's person, date of analysis and result, and to
        /// remove this contract.
        /// </summary>
        private readonly DetailVmThirdPillar parent;

        /// <summary>
        /// Cache behind ProductList; it is null until the list is first read.
        /// </summary>
        private List<ThirdPillarProductItemViewModel> productList;

        /// <summary>
        /// Both the parent and the policy must be assigned before Initialize runs, because
        /// Initialize subscribes through parent.ProvisionViewModel.
        /// </summary>
        public ContractPolicyViewModel(DetailVmThirdPillar parent, ThirdPillarPolicy thirdPillarPolicy) : base(parent)
        {
            this.parent = parent;
            ThirdPillarPolicy = thirdPillarPolicy;
            Initialize();
        }

        /// <summary>
        /// Set only in the constructor; the object is edited in place and is never replaced.
        /// </summary>
        public ThirdPillarPolicy ThirdPillarPolicy { get; }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? ExpirationAge => Result?.ExpirationAgeRegular;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? Taxes => Result?.RetirementCapital.Taxes;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetCapital => Result?.RetirementCapital.NetCapital;

        /// <summary>
        /// Assigned by EditProvisionResultChanged whenever the provision result changes, not by the
        /// view.
        /// </summary>
        public ThirdPillarPolicyResult Result
        {
            get => (ThirdPillarPolicyResult) GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        /// <summary>
        /// Unlike the other setters, this one writes without a RecalcDelayed block. It also
        /// notifies DescriptionLong so that any view showing the long form re-reads it.
        /// </summary>
        public override string Description
        {
            get => ThirdPillarPolicy.Description;
            set
            {
                ThirdPillarPolicy.Description = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => DescriptionLong);
            }
        }

        public DateTime? DailyAllowanceExpirationDate
        {
            get => ThirdPillarPolicy.DailyAllowanceExpirationDate;
            set
            {
                using (RecalcDelayed())
                {
                    // Only the date part is stored: a value with a time of day is saved at
                    // midnight of that day, and null stays null.
                    ThirdPillarPolicy.DailyAllowanceExpirationDate = value?.Date;
                    RaisePropertyChanged();
                }
            }
        }

        public int? DailyAllowanceDurationInDays
        {
            get => ThirdPillarPolicy.DailyAllowanceDurationInDays;
            set
            {
                using (RecalcDelayed())
                {
                    // The duration is checked against the waiting period currently stored. The
                    // stored value may therefore differ from what was entered, and the
                    // notification lets the view show the corrected value.
                    ThirdPillarPolicy.DailyAllowanceDurationInDays =
                        WaitingPeriodHelper.GetValidDailyAllowanceBenefitDurationInDays(value,
                            DailyAllowanceWaitingPeriodInDays, true);
                    RaisePropertyChanged();
                }
            }
        }

        public int? DailyAllowanceWaitingPeriodInDays
        {
            get => ThirdPillarPolicy.DailyAllowanceWaitingPeriodInDays;
            set
            {
                using (RecalcDelayed())
                {
                    // Mirrors the duration setter: the waiting period is checked against the
                    // stored duration. Whichever of the two is edited, it is validated against the
                    // other's current value.
                    ThirdPillarPolicy.DailyAllowanceWaitingPeriodInDays =
                        WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, DailyAllowanceDurationInDays, true, true);
                    RaisePropertyChanged();
                }
            }
        }

        public DateTime? DeathCapitalExpirationDate
        {
            get => ThirdPillarPolicy.DeathCapitalExpirationDate;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DeathCapitalExpirationDate = value?.Date;
                    RaisePropertyChanged();
                }
            }
        }

        public DateTime? SurvivorPensionExpirationDate
        {
            get => ThirdPillarPolicy.SurvivorPensionExpirationDate;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.SurvivorPensionExpirationDate = value?.Date;
                    RaisePropertyChanged();
                }
            }
        }

        public DateTime? DisabilityCapitalExpirationDate
        {
            get => ThirdPillarPolicy.DisabilityCapitalExpirationDate;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityCapitalExpirationDate = value?.Date;
                    RaisePropertyChanged();
                }
            }
        }

        public int? DisabilityCapitalWaitingPeriodInDays
        {
            get => ThirdPillarPolicy.DisabilityCapitalWaitingPeriodInDays;
            set
            {
                using (RecalcDelayed())
                {
                    // Disability waiting periods are validated on their own, with no duration
                    // passed and both flags false.
                    ThirdPillarPolicy.DisabilityCapitalWaitingPeriodInDays =
                        WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, null, false, false);
                    RaisePropertyChanged();
                }
            }
        }

        public DateTime? DisabilityPensionExpirationDate
        {
            get => ThirdPillarPolicy.DisabilityPensionExpirationDate;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityPensionExpirationDate = value?.Date;
                    RaisePropertyChanged();
                }
            }
        }

        public int? DisabilityPensionWaitingPeriodInDays
        {
            get => ThirdPillarPolicy.DisabilityPensionWaitingPeriodInDays;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityPensionWaitingPeriodInDays =
                        WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, null, false, false);
                    RaisePropertyChanged();
                }
            }
        }

        public DateTime? ExpirationDate
        {
            get => ThirdPillarPolicy.ExpirationDate;
            set
            {
                // Order matters: the truncated date is stored first, then the expiration-year rule
                // runs against the person and the date of analysis. Only after that are empty
                // benefit dates filled from ExpirationDate, which reads the policy and so uses
                // whatever value the rule left.
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.ExpirationDate = value?.Date;
                    BusinessRules.ValidateExpirationYearThirdPillarBenefitsPolicy(ThirdPillarPolicy,
                        parent.ProvisionViewModel.Person, parent.ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis);
                    SetDefaultValuesForBenefitsRisks();
                    RaisePropertyChanged();
                }
            }
        }

        public int ThirdPillarDetailsId
        {
            get => ThirdPillarPolicy.ThirdPillarDetailsId;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.ThirdPillarDetailsId = value;
                    RaisePropertyChanged();
                }
            }
        }

        public int Id
        {
            get => ThirdPillarPolicy.Id;
            set
            {
                using (RecalcDelayed())
                {
                    // EditProvisionResultChanged matches results to this view model by this Id, so
                    // changing it changes which result is picked up on the next refresh.
                    ThirdPillarPolicy.Id = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? SurrenderValue
        {
            get => ThirdPillarPolicy.SurrenderValue;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.SurrenderValue = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? AnnualPremium
        {
            get => ThirdPillarPolicy.AnnualPremium;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.AnnualPremium = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool PremiumWaiver
        {
            get => ThirdPillarPolicy.PremiumWaiver;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.PremiumWaiver = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DailyAllowanceYearlyAmountAccident
        {
            get => ThirdPillarPolicy.DailyAllowanceYearlyAmountAccident;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DailyAllowanceYearlyAmountAccident = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DailyAllowanceYearlyAmountIllness
        {
            get => ThirdPillarPolicy.DailyAllowanceYearlyAmountIllness;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DailyAllowanceYearlyAmountIllness = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DeathCapitalAccident
        {
            get => ThirdPillarPolicy.DeathCapitalAccident;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DeathCapitalAccident = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DeathCapitalIllness
        {
            get => ThirdPillarPolicy.DeathCapitalIllness;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DeathCapitalIllness = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? SurvivorPensionAccident
        {
            get => ThirdPillarPolicy.SurvivorPensionAccident;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.SurvivorPensionAccident = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? SurvivorPensionIllness
        {
            get => ThirdPillarPolicy.SurvivorPensionIllness;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.SurvivorPensionIllness = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DisabilityCapitalYearlyAmountAccident
        {
            get => ThirdPillarPolicy.DisabilityCapitalYearlyAmountAccident;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityCapitalYearlyAmountAccident = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DisabilityCapitalYearlyAmountIllness
        {
            get => ThirdPillarPolicy.DisabilityCapitalYearlyAmountIllness;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityCapitalYearlyAmountIllness = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DisabilityPensionYearlyAmountAccident
        {
            get => ThirdPillarPolicy.DisabilityPensionYearlyAmountAccident;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityPensionYearlyAmountAccident = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DisabilityPensionYearlyAmountIllness
        {
            get => ThirdPillarPolicy.DisabilityPensionYearlyAmountIllness;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityPensionYearlyAmountIllness = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? DisabilityPensionIndex
        {
            get => ThirdPillarPolicy.DisabilityPensionIndex;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.DisabilityPensionIndex = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? RetirementCapitalGuaranteed
        {
            get => ThirdPillarPolicy.RetirementCapitalGuaranteed;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.RetirementCapitalGuaranteed = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? RetirementCapitalSurplus
        {
            get => ThirdPillarPolicy.RetirementCapitalSurplus;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.RetirementCapitalSurplus = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? RetirementPensionGuaranteed
        {
            get => ThirdPillarPolicy.RetirementPensionGuaranteed;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.RetirementPensionGuaranteed = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? RetirementPensionSurplus
        {
            get => ThirdPillarPolicy.RetirementPensionSurplus;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.RetirementPensionSurplus = value;
                    RaisePropertyChanged();
                }
            }
        }

        public decimal? SinglePremium
        {
            get => ThirdPillarPolicy.SinglePremium;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.SinglePremium = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reruns the same expiration-year rule as the ExpirationDate setter, then notifies
        /// ExpirationDate and DescriptionLong so views re-read them. Unlike the ExpirationDate
        /// setter, it does not fill benefit expiration dates.
        /// </summary>
        public override bool IsPillar3A
        {
            get => ThirdPillarPolicy.IsPillar3a;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.IsPillar3a = value;
                    BusinessRules.ValidateExpirationYearThirdPillarBenefitsPolicy(ThirdPillarPolicy,
                        parent.ProvisionViewModel.Person, parent.ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis);
                    RaisePropertyChanged(() => ExpirationDate);
                    RaisePropertyChanged(() => DescriptionLong);
                    RaisePropertyChanged();
                }
            }
        }

        public override bool IsExisting
        {
            get => ThirdPillarPolicy.IsExisting;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.IsExisting = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Acts as a write-only selection: the getter always returns null, so the selector shows
        /// nothing selected. Setting it expects a non-null item and copies that item's data into
        /// the policy through the properties below. Each of those properties opens its own
        /// RecalcDelayed block nested inside this one.
        /// </summary>
        public ThirdPillarProductItemViewModel SelectedThirdPillarThirdPillarProduct
        {
            get => null;
            set
            {
                using (RecalcDelayed())
                {
                    // The flag becomes true only for ThirdPillarA products, so choosing any other
                    // pillar type clears it.
                    IsPillar3A = value.Product.PillarType == ThirdPillarType.ThirdPillarA;
                    ProductDescription = value.Description;
                    ProductTemplateId = value.TemplateId;
                }
            }
        }

        public Guid? ProductTemplateId
        {
            get => ThirdPillarPolicy.ProductTemplateId;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.ProductTemplateId = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string ProductDescription
        {
            get => ThirdPillarPolicy.ProductDescription;
            set
            {
                using (RecalcDelayed())
                {
                    ThirdPillarPolicy.ProductDescription = value;
                    RaisePropertyChanged();
                }
            }
        }

        public List<ThirdPillarProductItemViewModel> ProductList
        {
            get
            {
                // The list is built once, on first access, from the standard products of life
                // insurers. Settings that change later are not picked up.
                return productList ?? (productList =
                           SettingsHelper.Instance.Products
                               .Where(p => p.ProductType == ThirdPillarProductType.LifeInsurance)
                               .Select(p => new ThirdPillarProductItemViewModel(p)).ToList());
            }
        }

        /// <summary>
        /// Captured once in Initialize from SettingsHelper; no change notification is raised, so
        /// later settings changes are not reflected here.
        /// </summary>
        public bool ProductValuesEnabled { get; private set; }

        /// <summary>
        /// Only removes the Result listener. WPF's DependencyPropertyDescriptor.AddValueChanged
        /// keeps a reference to the handler, so an undisposed instance stays reachable from the
        /// provision view model and keeps receiving result changes.
        /// </summary>
        public override void Dispose()
        {
            UnsubscribeEvents();
        }

        public override void RemoveContract()
        {
            // The parent removes this contract while a RecalcDelayed block is open.
            using (RecalcDelayed())
            {
                parent.RemoveContractThirdPillarPolicy(this);
            }
        }

        /// <summary>
        /// Called once from the constructor. AvailableContractTypes must have at least one entry,
        /// because Last throws on an empty sequence. The product-view flag is read after the block
        /// closes.
        /// </summary>
        private void Initialize()
        {
            using (RecalcDelayed())
            {
                // Selecting the contract type and subscribing happen inside one RecalcDelayed
                // block.
                SelectedContractType = AvailableContractTypes.Last().Value;
                SubscribeEvents();
            }

            ProductValuesEnabled = SettingsHelper.Instance.IsProductViewEnabled;
        }

        private void SubscribeEvents()
        {
            // Result on ProvisionViewModel is a dependency property, so its changes are watched
            // through the descriptor rather than through a property-changed event.
            // UnsubscribeEvents must pass the same property, owner instance and handler for the
            // removal to match.
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .AddValueChanged(parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .RemoveValueChanged(parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            // If the provision result is null, Result becomes null. Otherwise exactly one policy
            // result must carry this policy's Id, since Single throws when none or several match.
            // For example, with results for Ids 3 and 7 and this policy at Id 7, Result becomes
            // the entry with Id 7.
            Result = parent.ProvisionViewModel.Result?.ThirdPillarDetailResult.ThirdPillarPolicyResults.Single(tpa => tpa.Id == ThirdPillarPolicy.Id);
            // Raised after Result is set, so ExpirationAge, Taxes and NetCapital read the new
            // result.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Fills only benefit expiration dates that are still empty; dates already entered are
        /// never overwritten. For example, if the death capital date is already set and the others
        /// are empty, a new expiration date is copied into the other four and the death capital
        /// date stays as it is. The writes go directly to the policy, bypassing the setters, so no
        /// nested block is opened.
        /// </summary>
        private void SetDefaultValuesForBenefitsRisks()
        {
            // If the expiration date is cleared, the method returns here, leaving the benefit
            // dates unchanged.
            if (!ExpirationDate.HasValue)
                return;

            if (!ThirdPillarPolicy.DailyAllowanceExpirationDate.HasValue)
                ThirdPillarPolicy.DailyAllowanceExpirationDate = ExpirationDate;

            if (!ThirdPillarPolicy.DeathCapitalExpirationDate.HasValue)
                ThirdPillarPolicy.DeathCapitalExpirationDate = ExpirationDate;

            if (!ThirdPillarPolicy.DisabilityCapitalExpirationDate.HasValue)
                ThirdPillarPolicy.DisabilityCapitalExpirationDate = ExpirationDate;

            if (!ThirdPillarPolicy.DisabilityPensionExpirationDate.HasValue)
                ThirdPillarPolicy.DisabilityPensionExpirationDate = ExpirationDate;

            if (!ThirdPillarPolicy.SurvivorPensionExpirationDate.HasValue)
                ThirdPillarPolicy.SurvivorPensionExpirationDate = ExpirationDate;

            // All five notifications are raised even for dates that were not filled, so the view
            // always re-reads every benefit date after the expiration date changes.
            RaisePropertyChanged(() => DailyAllowanceExpirationDate);
            RaisePropertyChanged(() => DeathCapitalExpirationDate);
            RaisePropertyChanged(() => DisabilityCapitalExpirationDate);
            RaisePropertyChanged(() => DisabilityPensionExpirationDate);
            RaisePropertyChanged(() => SurvivorPensionExpirationDate);
        }
    }
}
