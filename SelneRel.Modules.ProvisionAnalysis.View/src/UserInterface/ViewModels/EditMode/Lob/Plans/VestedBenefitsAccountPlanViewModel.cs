/*
 * Wraps a VestedBenefitsAccount business object for editing in WPF. Each editable property writes
 * straight through to the wrapped object inside a RecalcDelayed scope and then raises its own
 * change notification. The read-only figures (closure age, capital, taxes, net capital) come from
 * the Result dependency property. The constructor listens for value changes of the parent's
 * ProvisionViewModel.Result; on each change the account result with the same Id is picked and
 * every property in the "Result" group is re-raised. Dispose removes that listener, so it must run
 * when the plan is discarded, or the handler stays registered on the parent's provision view
 * model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class VestedBenefitsAccountPlanViewModel : PlanViewModelBase
    {
        /// <summary>
        /// Gives access to ProvisionViewModel for results and validation, and is the owner that
        /// performs removal of this plan.
        /// </summary>
        private readonly DetailVmBVG parent;
        /// <summary>
        /// Names the group of result-derived properties that EditProvisionResultChanged re-raises
        /// together.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        private readonly PlanTypeLocalizer planTypeLocalizer = new PlanTypeLocalizer();

        public VestedBenefitsAccountPlanViewModel(
            int sequence,
            DetailVmBVG parent,
            VestedBenefitsAccount vestedBenefitsAccount)
            : base(parent, sequence)
        {
            this.parent = parent;
            VestedBenefitsAccount = vestedBenefitsAccount;
            // Must follow the parent assignment, because SubscribeEvents reads
            // parent.ProvisionViewModel. Result stays null until the parent's result next changes.
            SubscribeEvents();
        }

        #region Data

        public VestedBenefitsAccount VestedBenefitsAccount { get; }

        public string Description
        {
            // A null, empty or whitespace description shows the localized plan type name instead.
            // Whitespace typed by the user is still stored as is.
            get => string.IsNullOrWhiteSpace(VestedBenefitsAccount.Description)
                ? planTypeLocalizer.GetLocalizedString(PlanType.VestedBenefitAccount)
                : VestedBenefitsAccount.Description;
            set
            {
                // As in every editable setter here, the write and the notification both happen
                // inside the base class's RecalcDelayed scope.
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        public string AccountNumber
        {
            get => VestedBenefitsAccount.AccountNumber;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.AccountNumber = value;
                    RaisePropertyChanged(nameof(AccountNumber));
                }
            }
        }

        public DateTime? ReportingDate
        {
            get => VestedBenefitsAccount.ReportingDate;
            set
            {
                using (RecalcDelayed())
                {
                    // Only the date part is stored, so a value carrying 14:30 is saved as midnight
                    // of that day.
                    VestedBenefitsAccount.ReportingDate = value?.Date;
                    RaisePropertyChanged(nameof(ReportingDate));
                }
            }
        }

        public decimal? Balance
        {
            get => VestedBenefitsAccount.Balance;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.Balance = value;
                    RaisePropertyChanged(nameof(Balance));
                }
            }
        }

        public DateTime? ClosureDate
        {
            get => VestedBenefitsAccount.ClosureDate;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.ClosureDate = value?.Date;
                    // Runs after the assignment so the variant-wide validation sees the new
                    // closure date, and before the notification.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(ClosureDate));
                }
            }
        }

        public bool HasDisabilityPayoutAccident
        {
            get => VestedBenefitsAccount.HasDisabilityPayoutAccident;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.HasDisabilityPayoutAccident = value;
                    RaisePropertyChanged(nameof(HasDisabilityPayoutAccident));
                }
            }
        }

        public bool HasDisabilityPayoutIllness
        {
            get => VestedBenefitsAccount.HasDisabilityPayoutIllness;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.HasDisabilityPayoutIllness = value;
                    RaisePropertyChanged(nameof(HasDisabilityPayoutIllness));
                }
            }
        }

        /// <summary>
        /// These results are null while no result has arrived, and the capital-based ones are also
        /// null when the result has no RetirementCapital.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? ClosureAge => Result?.ExpirationAgeRegular;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ExpirationCapital => Result?.RetirementCapital?.Capital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? Taxes => Result?.RetirementCapital?.Taxes;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetCapital => Result?.RetirementCapital?.NetCapital;

        public decimal? InterestRate
        {
            get => VestedBenefitsAccount.InterestRate;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsAccount.InterestRate = value;

                    if (VestedBenefitsAccount.InterestRate != null)
                    {
                        // Caps the rate at 0.1 with no lower bound: 0.15 is stored as 0.1, 0.03 is
                        // unchanged and null stays null. The notification comes after the cap so
                        // the binding shows the capped value.
                        VestedBenefitsAccount.InterestRate = Math.Min(VestedBenefitsAccount.InterestRate.Value, 0.1m);
                    }

                    RaisePropertyChanged(nameof(InterestRate));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removal of this plan type is never blocked and gives no message.
        /// </summary>
        public override bool CanRemovePlan(out string message)
        {
            message = null;
            return true;
        }

        public override void RemovePlan()
        {
            using (RecalcDelayed())
            {
                // The parent takes this plan out of its collection inside a RecalcDelayed scope.
                parent.RemovePlan(this);
            }
        }

        #endregion

        #region IPlanViewModel

        public override void Dispose()
        {
            UnsubscribeEvents();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Registers Result under the name taken from the property expression, with a default of
        /// null, so the value-changed callbacks and bindings can track it.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<VestedBenefitsAccountPlanViewModel>.
                GetPropertyName(p => p.Result),
            typeof(VestedBenefitsAccountResult),
            typeof(VestedBenefitsAccountPlanViewModel),
            new PropertyMetadata(null));

        public VestedBenefitsAccountResult Result
        {
            get => (VestedBenefitsAccountResult)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        #endregion

        #region Event Subscription and Callbacks

        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(
                    ProvisionViewModel.ResultProperty,
                    typeof(ProvisionViewModel))
                .AddValueChanged(
                    parent.ProvisionViewModel,
                    EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(
                    ProvisionViewModel.ResultProperty,
                    typeof(ProvisionViewModel))
                .RemoveValueChanged(
                    parent.ProvisionViewModel,
                    EditProvisionResultChanged);
        }

        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            // A null provision result sets Result to null. Otherwise Single throws when zero or
            // more than one account result carries this account's Id.
            Result = parent.ProvisionViewModel.Result?.LobDetailResult.LobVestedBenefitAccountResults
                .Single(tpa => tpa.Id == VestedBenefitsAccount.Id);

            // Refreshes every property tagged with the Result group, since they all derive from
            // the new Result.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        #endregion
    }
}
