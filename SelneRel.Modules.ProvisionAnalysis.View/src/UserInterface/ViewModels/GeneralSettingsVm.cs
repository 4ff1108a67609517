/*
 * Exposes the general settings of the current provision variant to the view as bindable
 * properties. Each property reads straight through
 * VariantViewModel.ProvisionVariant.GeneralSettings, and no copy is held in this class, so a
 * getter returns whatever is stored there at that moment. Each setter writes the value back and
 * then raises PropertyChanged. Both steps happen inside the disposable returned by the base
 * class's RecalcDelayed, which is disposed only after the write and the notification. The two gap
 * calculation properties also run BusinessRules.ValidateSettingsGapUntilDates over the whole
 * variant before they notify.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels {
    public class GeneralSettingsVm : CalculatableBaseViewModel
    {
        /// <summary>
        /// The same instance is handed to the base constructor and kept here to reach
        /// ProvisionVariant on every get and set. If ProvisionVariant is replaced on it, the new
        /// settings show on the next read, but this class raises no notification for that.
        /// </summary>
        private readonly VariantViewModel variantViewModel;

        /// <summary>
        /// A null argument is stored as is, and every property then throws on first access because
        /// each one dereferences this field.
        /// </summary>
        public GeneralSettingsVm(VariantViewModel variantViewModel)
            : base(variantViewModel) {
            this.variantViewModel = variantViewModel;
        }

        public Boolean WithShortTermDisability {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.WithShortTermDisability;
            }
            set {
                // The using block disposes the RecalcDelayed scope even if the write to
                // GeneralSettings throws. Every setter below repeats this pattern, so a new
                // setting should copy it to stay inside the same scope.
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.WithShortTermDisability = value;
                    // The notification is raised before the scope is disposed, so listeners
                    // already see the new value while the scope is still open.
                    RaisePropertyChanged(nameof(WithShortTermDisability));
                }
            }
        }
        public Boolean WithAssets {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.WithAssets;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.WithAssets = value;
                    RaisePropertyChanged(nameof(WithAssets));
                }
            }
        }
        public Boolean WithOffers {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.WithOffers;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.WithOffers = value;
                    RaisePropertyChanged(nameof(WithOffers));
                }
            }
        }
        public Boolean WithSpouseBenefits {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.WithSpouseBenefits;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.WithSpouseBenefits = value;
                    RaisePropertyChanged(nameof(WithSpouseBenefits));
                }
            }
        }
        public Boolean UsePartnerRegularBenefits {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.UsePartnerRegularBenefits;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.UsePartnerRegularBenefits = value;
                    RaisePropertyChanged(nameof(UsePartnerRegularBenefits));
                }
            }
        }
        public Boolean WithIncome {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.WithIncome;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.WithIncome = value;
                    RaisePropertyChanged(nameof(WithIncome));
                }
            }
        }
        public Boolean WithIntrest {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.WithIntrest;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.WithIntrest = value;
                    RaisePropertyChanged(nameof(WithIntrest));
                }
            }
        }
        public Boolean InclusiveTaxes {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.InclusiveTaxes;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.InclusiveTaxes = value;
                    RaisePropertyChanged(nameof(InclusiveTaxes));
                }
            }
        }

        public Boolean UseCapitalAsPension {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.UseCapitalAsPension;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.UseCapitalAsPension = value;
                    RaisePropertyChanged(nameof(UseCapitalAsPension));
                }
            }
        }
        /// <summary>
        /// The decimal rate is written through without any check. No range or sign is enforced
        /// here, so any bound has to come from the view or the business object.
        /// </summary>
        public Decimal InflationRate {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.InflationRate;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.InflationRate = value;
                    RaisePropertyChanged(nameof(InflationRate));
                }
            }
        }
        public Decimal InterestOnCapitalRate {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.InterestOnCapitalRate;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.InterestOnCapitalRate = value;
                    RaisePropertyChanged(nameof(InterestOnCapitalRate));
                }
            }
        }
        
        public GapCalculationTypeRetirement GapCalculationTypeRetirement {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.GapCalculationTypeRetirement;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.GapCalculationTypeRetirement = value;
                    // Validation runs after the write so it sees the new type. It runs before the
                    // notifications so that bound controls re-read whatever values it leaves
                    // behind.
                    BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(GapCalculationTypeRetirement));
                    // The age is re-announced because the validation above runs over the whole
                    // variant after the type changes, so the view must re-read the age field. This
                    // line uses the expression overload instead of nameof.
                    RaisePropertyChanged(() => GapCalculationRetirementUntilAge);
                }
            }
        }

        /// <summary>
        /// Because the type is nullable, a null age is written through and validated like any other
        /// value.
        /// </summary>
        public Int32? GapCalculationRetirementUntilAge {
            get {
                return variantViewModel.ProvisionVariant.GeneralSettings.GapCalculationRetirementUntilAge;
            }
            set {
                using (RecalcDelayed()) {
                    variantViewModel.ProvisionVariant.GeneralSettings.GapCalculationRetirementUntilAge = value;
                    // Only the age itself is announced here. GapCalculationTypeRetirement is not
                    // re-raised, unlike the reverse case in that property's setter.
                    BusinessRules.ValidateSettingsGapUntilDates(variantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(GapCalculationRetirementUntilAge));
                }
            }
        }
    }
}
