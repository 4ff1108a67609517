/*
 * Edits a VestedBenefitsPolicy in the same way as the account plan. Setters write through to the
 * business object inside RecalcDelayed and raise their own notification, and the result figures
 * are read from a Result dependency property that is refreshed whenever the parent provision's
 * result changes. The policy adds three expiration dates. Setting the retirement date revalidates
 * the variant and then fills any empty death or disability date with it. The waiting-period setter
 * differs from the rest: it normalizes the value through WaitingPeriodHelper and does not open a
 * RecalcDelayed scope. Dispose must be called to remove the handler added in the constructor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class VestedBenefitsPolicePlanViewModel : PlanViewModelBase
    {
        /// <summary>
        /// Used to reach ProvisionViewModel for results and validation, and to remove this plan
        /// from its owner.
        /// </summary>
        private readonly DetailVmBVG parent;

        /// <summary>
        /// Tags the result-derived properties that are re-raised together after each new result.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        private readonly PlanTypeLocalizer planTypeLocalizer = new PlanTypeLocalizer();

        public VestedBenefitsPolicePlanViewModel(
            int sequence,
            DetailVmBVG parent,
            VestedBenefitsPolicy vestedBenefitsPolicy)
            : base(parent, sequence)
        {
            this.parent = parent;
            VestedBenefitsPolicy = vestedBenefitsPolicy;
            // Requires parent to be assigned first, because the subscription targets
            // parent.ProvisionViewModel.
            SubscribeEvents();
        }

        public string Description
        {
            // Falls back to the localized VestedBenefitPolice plan type name when the stored
            // description is null, empty or whitespace.
            get => string.IsNullOrWhiteSpace(VestedBenefitsPolicy.Description)
                ? planTypeLocalizer.GetLocalizedString(PlanType.VestedBenefitPolice)
                : VestedBenefitsPolicy.Description;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        #region Data

        public VestedBenefitsPolicy VestedBenefitsPolicy { get; }

        /// <summary>
        /// Shows the policy's disability pension waiting period in days.
        /// </summary>
        public int? SelectedRiskBenefitDisabilityPensionWaitingPeriod
        {
            get => VestedBenefitsPolicy.DisabilityPensionWaitingPeriodInDays;
            set
            {
                // Stores whatever the helper returns for the typed value, called with null and two
                // false flags, so the saved days can differ from the input. This write is not
                // wrapped in RecalcDelayed.
                VestedBenefitsPolicy.DisabilityPensionWaitingPeriodInDays = WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, null, false, false);

                RaisePropertyChanged(nameof(SelectedRiskBenefitDisabilityPensionWaitingPeriod));
            }
        }

        public string ContractNumber
        {
            get => VestedBenefitsPolicy.ContractNumber;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.ContractNumber = value;
                    RaisePropertyChanged(nameof(ContractNumber));
                }
            }
        }

        public decimal? RetirementCapital
        {
            get => VestedBenefitsPolicy.RetirementCapital;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.RetirementCapital = value;
                    RaisePropertyChanged(nameof(RetirementCapital));
                }
            }
        }

        /// <summary>
        /// Null until a result with a RetirementCapital part has been received.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? Taxes => Result?.RetirementCapital?.Taxes;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetCapital => Result?.RetirementCapital?.NetCapital;

        public decimal? DisabilityPensionAccident
        {
            get => VestedBenefitsPolicy.DisabilityPensionAccident;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.DisabilityPensionAccident = value;
                    RaisePropertyChanged(nameof(DisabilityPensionAccident));
                }
            }
        }

        public decimal? DisabilityPensionIllness
        {
            get => VestedBenefitsPolicy.DisabilityPensionIllness;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.DisabilityPensionIllness = value;
                    RaisePropertyChanged(nameof(DisabilityPensionIllness));
                }
            }
        }

        public decimal? DisabilityCapitalAccident
        {
            get => VestedBenefitsPolicy.DisabilityCapitalAccident;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.DisabilityCapitalAccident = value;
                    RaisePropertyChanged(nameof(DisabilityCapitalAccident));
                }
            }
        }

        public decimal? DisabilityCapitalIllness
        {
            get => VestedBenefitsPolicy.DisabilityCapitalIllness;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.DisabilityCapitalIllness = value;
                    RaisePropertyChanged(nameof(DisabilityCapitalIllness));
                }
            }
        }

        public decimal? DeathCapitalAccident
        {
            get => VestedBenefitsPolicy.DeathCapitalAccident;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.DeathCapitalAccident = value;
                    RaisePropertyChanged(nameof(DeathCapitalAccident));
                }
            }
        }

        public decimal? DeathCapitalIllness
        {
            get => VestedBenefitsPolicy.DeathCapitalIllness;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.DeathCapitalIllness = value;
                    RaisePropertyChanged(nameof(DeathCapitalIllness));
                }
            }
        }

        /// <summary>
        /// Order matters: store the date only, revalidate the variant, fill empty risk dates from
        /// it, then notify.
        /// </summary>
        public DateTime? ExpirationDateRetirement
        {
            get => VestedBenefitsPolicy.ExpirationDateRetirement;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.ExpirationDateRetirement = value?.Date;

                    // Revalidates the entire variant, because values across it depend on
                    // retirement dates.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    // Reads ExpirationDateRetirement through its getter, which already returns the
                    // new value at this point.
                    SetDefaultValuesForRisk();
                    RaisePropertyChanged(nameof(ExpirationDateRetirement));
                }
            }
        }

        public DateTime? ExpirationDateDeath
        {
            get => VestedBenefitsPolicy.ExpirationDateDeath;
            set
            {
                using (RecalcDelayed())
                {
                    // Unlike the retirement date, changing this date triggers neither validation
                    // nor defaulting.
                    VestedBenefitsPolicy.ExpirationDateDeath = value?.Date;

                    RaisePropertyChanged(nameof(ExpirationDateDeath));
                }
            }
        }

        public DateTime? ExpirationDateDisability
        {
            get => VestedBenefitsPolicy.ExpirationDateDisability;
            set
            {
                using (RecalcDelayed())
                {
                    VestedBenefitsPolicy.ExpirationDateDisability = value?.Date;

                    RaisePropertyChanged(nameof(ExpirationDateDisability));
                }
            }
        }

        /// <summary>
        /// Null until a result arrives.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? ExpirationAge => Result?.ExpirationAgeRegular;

        /// <summary>
        /// Fills only empty risk dates and keeps existing ones. For example, setting retirement to
        /// R while death is empty and disability is D gives death R and disability D. Clearing
        /// retirement leaves empty dates null. The dates are written to the business object
        /// directly, so no setter logic runs, and both notifications are raised whether or not
        /// anything changed.
        /// </summary>
        private void SetDefaultValuesForRisk()
        {
            if (!VestedBenefitsPolicy.ExpirationDateDeath.HasValue)
            {
                VestedBenefitsPolicy.ExpirationDateDeath = ExpirationDateRetirement;
            }

            if (!VestedBenefitsPolicy.ExpirationDateDisability.HasValue)
            {
                VestedBenefitsPolicy.ExpirationDateDisability = ExpirationDateRetirement;
            }

            RaisePropertyChanged(() => ExpirationDateDeath);
            RaisePropertyChanged(() => ExpirationDateDisability);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removal is always allowed, with no message.
        /// </summary>
        public override bool CanRemovePlan(out string message)
        {
            message = null;
            return true;
        }

        /// <summary>
        /// Removal is delegated to the owning detail view model inside a RecalcDelayed scope.
        /// </summary>
        public override void RemovePlan()
        {
            using (RecalcDelayed())
            {
                parent.RemovePlan(this);
            }
        }

        #endregion

        #region IPlanViewModel

        /// <summary>
        /// Detaches the listener on the parent's Result, which would otherwise stay registered.
        /// </summary>
        public override void Dispose()
        {
            UnsubscribeEvents();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Default is null, so the result properties are null until EditProvisionResultChanged sets
        /// a value.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<VestedBenefitsPolicePlanViewModel>.
                GetPropertyName(p => p.Result),
            typeof(VestedBenefitsPolicyResult),
            typeof(VestedBenefitsPolicePlanViewModel),
            new PropertyMetadata(null));

        public VestedBenefitsPolicyResult Result
        {
            get => (VestedBenefitsPolicyResult)GetValue(ResultProperty);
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
            // A null provision result clears Result. Otherwise Single throws if no policy result,
            // or more than one, has this policy's Id.
            Result = parent.ProvisionViewModel.Result?.LobDetailResult.LobVestedBenefitPolicyResults
                .Single(tpa => tpa.Id == VestedBenefitsPolicy.Id);

            // Re-raises the Result-group properties so bindings read the new figures.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        #endregion
    }
}
