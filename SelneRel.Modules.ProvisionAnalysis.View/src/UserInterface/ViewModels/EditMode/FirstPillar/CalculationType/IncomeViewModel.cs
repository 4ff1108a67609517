/*
 * Edits the income inputs for the first-pillar calculation of the leading person and an optional
 * second person: income before marriage, income during marriage, average income until retirement,
 * and a correction for educational credits. Each setter writes straight into that person's
 * OasiSimplified object inside a RecalcDelayed scope and raises its own change, with no validation
 * step. Visibility flags are worked out from the variant's calculation method and partnership.
 * They are re-announced whenever the parent variant's Result dependency property changes, through
 * a handler that Dispose removes.
 */
using System;
using System.Linq.Expressions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar.CalculationType
{
    public class IncomeViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Parent view model; its VariantViewModel provides the provision variant and is the object
        /// whose Result property is observed.
        /// </summary>
        private readonly DetailVmFirstPillar parent;
        /// <summary>
        /// Second-person input object; only the getters guard against null with null-conditional
        /// access.
        /// </summary>
        private readonly OasiSimplified oasiSimplifiedPersonSecond;
        private readonly OasiSimplified oasiSimplifiedPersonLeading;
        private bool isSecondPersonRequired;

        public IncomeViewModel(DetailVmFirstPillar parent, OasiSimplified oasiSimplifiedPersonLeading, OasiSimplified oasiSimplifiedPersonSecond)
        : base(parent)
        {
            this.parent = parent;
            this.oasiSimplifiedPersonSecond = oasiSimplifiedPersonSecond;
            this.oasiSimplifiedPersonLeading = oasiSimplifiedPersonLeading;
            // The fields are assigned before the scope opens, so Initialize and any work done when
            // the scope closes see the input objects.
            using (this.RecalcDelayed())
            {
                this.Initialize();
            }
        }

        /// <summary>
        /// Einkommen vor der Heirat
        /// OasiIncomeBeforeMarriage
        /// </summary>
        public decimal? OasiIncomeBeforeMarriage
        {
            get
            {
                return oasiSimplifiedPersonLeading.OasiIncomeBeforeMarriage;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.oasiSimplifiedPersonLeading.OasiIncomeBeforeMarriage = value;
                    RaisePropertyChanged("OasiIncomeBeforeMarriage");
                }
            }
        }

        /// <summary>
        /// Einkommen während der Ehe
        /// OasiIncomeDuringMarriage
        /// </summary>
        public decimal? OasiIncomeDuringMarriage
        {
            get
            {
                return oasiSimplifiedPersonLeading.OasiIncomeDuringMarriage;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.oasiSimplifiedPersonLeading.OasiIncomeDuringMarriage = value;
                    RaisePropertyChanged("OasiIncomeDuringMarriage");
                }
            }
        }

        /// <summary>
        /// Durchschnittl. Einkommen der AHV-Rechnung Person 1
        /// OasiIncomeUntilRetirement
        /// </summary>
        public decimal? OasiIncomeUntilRetirement
        {
            get
            {
                return oasiSimplifiedPersonLeading.OasiIncomeUntilRetirement;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    // Stored as entered, with no rounding or range check, unlike the educational
                    // credit correction.
                    this.oasiSimplifiedPersonLeading.OasiIncomeUntilRetirement = value;
                    RaisePropertyChanged("OasiIncomeUntilRetirement");
                }
            }
        }

        public decimal? CorrectionEducationalCredits
        {
            get
            {
                return oasiSimplifiedPersonLeading.CorrectionEducationalCredits;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    // The value is passed through Utilities.CalculateValueRoundedToHalf before it
                    // is stored, so the stored amount can differ from what was typed.
                    var roundedValue = Utilities.CalculateValueRoundedToHalf(value);
                    this.oasiSimplifiedPersonLeading.CorrectionEducationalCredits = roundedValue;
                    RaisePropertyChanged("CorrectionEducationalCredits");
                }
            }
        }

        public decimal? OasiIncomeBeforeMarriageSecond
        {
            get
            {
                return oasiSimplifiedPersonSecond?.OasiIncomeBeforeMarriage;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    // Written without a null check on the second-person object, unlike the getter
                    // above.
                    this.oasiSimplifiedPersonSecond.OasiIncomeBeforeMarriage = value;
                    this.RaisePropertyChanged("OasiIncomeBeforeMarriageSecond");
                }
            }
        }

        public decimal? OasiIncomeDuringMarriageSecond
        {
            get
            {
                return oasiSimplifiedPersonSecond?.OasiIncomeDuringMarriage;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.oasiSimplifiedPersonSecond.OasiIncomeDuringMarriage = value;
                    this.RaisePropertyChanged("OasiIncomeDuringMarriageSecond");
                }
            }
        }

        public decimal? OasiIncomeUntilRetirementSecond
        {
            get
            {
                return oasiSimplifiedPersonSecond?.OasiIncomeUntilRetirement;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.oasiSimplifiedPersonSecond.OasiIncomeUntilRetirement = value;
                    this.RaisePropertyChanged("OasiIncomeUntilRetirementSecond");
                }
            }
        }

        public decimal? CorrectionEducationalCreditsSecond
        {
            get
            {
                return oasiSimplifiedPersonSecond?.CorrectionEducationalCredits;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    // Same rounding as the leading person's correction before storing.
                    var roundedValue = Utilities.CalculateValueRoundedToHalf(value);
                    this.oasiSimplifiedPersonSecond.CorrectionEducationalCredits = roundedValue;
                    this.RaisePropertyChanged("CorrectionEducationalCreditsSecond");
                }
            }
        }

        public bool IsSecondPersonRequired
        {
            get
            {
                return this.isSecondPersonRequired;
            }
            set
            {
                // Raises the change on every set, even when the value is unchanged.
                this.isSecondPersonRequired = value;
                this.RaisePropertyChanged("IsSecondPersonRequired");
            }
        }

        public bool IsAverageIncome
        {
            get
            {
                // True only when the leading provision uses the average-income calculation method;
                // it is re-announced when the variant result changes.
                return this.parent.VariantViewModel.ProvisionVariant.ProvisionLeading.OasiCalculationMethodType == ProvisionOasiCalculationMethodType.AverageIncome;
            }
        }

        public bool IsAverageIncomeAndSecondPersonRequired
        {
            get
            {
                // All three conditions must hold: the average-income method, a partnership that
                // requires a second person, and a partnership that is not of type Registered.
                return this.parent.VariantViewModel.ProvisionVariant.ProvisionLeading.OasiCalculationMethodType == ProvisionOasiCalculationMethodType.AverageIncome
                       && ProvisionAnalysisCalculator.IsSecondPersonRequired(this.parent.VariantViewModel.ProvisionVariant.Family.Partnership)
                       && this.parent.VariantViewModel.ProvisionVariant.Family.Partnership != BusinessObjects.PartnershipType.Registered;
            }
        }

        /// <summary>
        /// Subscribes first and then sets IsSecondPersonRequired from the partnership; both steps
        /// run inside the constructor's RecalcDelayed scope.
        /// </summary>
        private void Initialize()
        {
            this.SubscribeEvents();
            this.IsSecondPersonRequired = ProvisionAnalysisCalculator.IsSecondPersonRequired(this.parent.VariantViewModel.ProvisionVariant.Family.Partnership);
        }

        private void SubscribeEvents()
        {
            // Subscribe
            var descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            // The handler is attached to the parent's VariantViewModel instance; UnubscribeEvents
            // must detach it from that same instance.
            descriptor.AddValueChanged(this.parent.VariantViewModel, this.VariantResultsChanged);
        }

        /// <summary>
        /// Only the two average-income flags are re-announced; the income values themselves are not
        /// raised again here.
        /// </summary>
        private void VariantResultsChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => IsAverageIncome);
            RaisePropertyChanged(() => IsAverageIncomeAndSecondPersonRequired);
        }

        private void UnubscribeEvents()
        {
            var descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            descriptor.RemoveValueChanged(this.parent.VariantViewModel, this.VariantResultsChanged);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            // Removes the value-changed handler; the descriptor holds a strong reference, so this
            // view model stays alive through the parent's VariantViewModel until this runs.
            UnubscribeEvents();
        }
    }
}
