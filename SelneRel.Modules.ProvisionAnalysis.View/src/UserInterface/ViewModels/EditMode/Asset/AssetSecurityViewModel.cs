/*
 * Presents one security asset to the WPF edit form, writing each edited value into the wrapped
 * AssetSecurity model and raising a change notification after each write. Edits to the reporting
 * date or the liquidation date are truncated to whole days, and the security date rules are then
 * checked for the whole provision variant. Four booleans map checkboxes onto bits of the model's
 * Liquidation flags, loaded in Initialize and written back by FlagEnumHandler. Initialize also
 * attaches a listener to the parent ProvisionViewModel's Result, which selects this asset's
 * security result by Id and refreshes LiquidationAge. Dispose detaches that listener.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset
{
    public class AssetSecurityViewModel : AssetViewModelBase
    {
        /// <summary>
        /// Shared with the attribute on LiquidationAge and with RaisePropertyChangedForGroup;
        /// changing one without the other breaks the link between them.
        /// </summary>
        private const string RESULT_GROUP = "ResultGroup";

        /// <summary>
        /// AssetSecurity is get-only and set here first, since Initialize reads its Liquidation
        /// flags and would fail on a null model.
        /// </summary>
        public AssetSecurityViewModel(DetailVmAsset parent, AssetSecurity assetSecurity) : base(parent)
        {
            AssetSecurity = assetSecurity;
            Initialize();
        }

        public AssetSecurity AssetSecurity { get; }

        public override string Description
        {
            get { return AssetSecurity.Description; }
            set
            {
                // The model write and its notification happen inside the RecalcDelayed scope,
                // which ends when the using block disposes it.
                using (RecalcDelayed())
                {
                    AssetSecurity.Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        public DateTime? ReportingDate
        {
            get { return AssetSecurity.ReportingDate; }
            set
            {
                using (RecalcDelayed())
                {
                    // Drops the time of day, and null clears the reporting date.
                    AssetSecurity.ReportingDate = value?.Date;
                    // Validation runs only after the new date is stored, so the rule sees it
                    // together with the rest of the provision variant.
                    BusinessRules.ValidateAssetsSecurityDates(Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(ReportingDate));
                }
            }
        }

        public decimal ExistingCapital
        {
            get { return AssetSecurity.ExistingCapital; }
            set
            {
                using (RecalcDelayed())
                {
                    AssetSecurity.ExistingCapital = value;
                    RaisePropertyChanged(nameof(ExistingCapital));
                }
            }
        }

        public decimal AnnualContributionWithoutRisk
        {
            get { return AssetSecurity.AnnualContributionWithoutRisk; }
            set
            {
                using (RecalcDelayed())
                {
                    AssetSecurity.AnnualContributionWithoutRisk = value;
                    RaisePropertyChanged(nameof(AnnualContributionWithoutRisk));
                }
            }
        }

        public decimal InterestRate
        {
            get { return AssetSecurity.InterestRate; }
            set
            {
                using (RecalcDelayed())
                {
                    AssetSecurity.InterestRate = value;
                    RaisePropertyChanged(nameof(InterestRate));
                }
            }
        }

        public DateTime? LiquidationDate
        {
            get { return AssetSecurity.LiquidationDate; }
            set
            {
                using (RecalcDelayed())
                {
                    // Truncated to the day like ReportingDate. A null here also makes
                    // LiquidationAge report 0.
                    AssetSecurity.LiquidationDate = value?.Date;
                    // The same security date rule as for ReportingDate, because either date can
                    // change the outcome.
                    BusinessRules.ValidateAssetsSecurityDates(Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(LiquidationDate));
                }
            }
        }

        private bool disabilityIllness;

        public bool HasDisabilityIllness
        {
            get { return disabilityIllness; }
            set
            {
                // The field backs the getter, and FlagEnumHandler sets or clears WithIllness in
                // the model to match the checkbox.
                disabilityIllness = value;
                FlagEnumHandler(value, LiquidationType.WithIllness);
                RaisePropertyChanged(nameof(HasDisabilityIllness));
            }
        }

        private bool disabilityAccident;

        public bool HasDisabilityAccident
        {
            get { return disabilityAccident; }
            set
            {
                disabilityAccident = value;
                FlagEnumHandler(value, LiquidationType.WithAccidentDisability);
                RaisePropertyChanged(nameof(HasDisabilityAccident));
            }
        }

        private bool deathAccident;

        public bool HasDeathAccident
        {
            get { return deathAccident; }
            set
            {
                deathAccident = value;
                FlagEnumHandler(value, LiquidationType.WithAccidentDeath);
                RaisePropertyChanged(nameof(HasDeathAccident));
            }
        }

        private bool deathIllness;

        public bool HasDeathIllness
        {
            get { return deathIllness; }
            set
            {
                deathIllness = value;
                FlagEnumHandler(value, LiquidationType.WithDeath);
                RaisePropertyChanged(nameof(HasDeathIllness));
            }
        }

        /// <summary>
        /// Three outcomes: with no liquidation date the age is 0; with a date it is the result's
        /// ExpirationAgeRegular; it is null if Result is null or is not a CapitalBenefitResult.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? LiquidationAge => LiquidationDate != null 
            ? (Result as CapitalBenefitResult)?.ExpirationAgeRegular 
            : 0;

        public override void RemoveAsset()
        {
            // Hands this instance to the parent for removal; the base class's RemoveCommand
            // reaches this method.
            Parent.RemoveAssetSecurity(this);
        }

        public override void Dispose()
        {
            // Only removes the listener on the parent's Result; the model is left as it is.
            UnsubscribeEvents();
        }

        private void Initialize()
        {
            // Assigning through the setters rewrites each flag with its current value, so
            // Liquidation stays the same while every checkbox raises a notification.
            using (RecalcDelayed())
            {
                //Create two-way binding of enum to checkbox values in the gui
                HasDisabilityAccident = AssetSecurity.Liquidation.HasFlag(LiquidationType.WithAccidentDisability);
                HasDisabilityIllness = AssetSecurity.Liquidation.HasFlag(LiquidationType.WithIllness);
                HasDeathAccident = AssetSecurity.Liquidation.HasFlag(LiquidationType.WithAccidentDeath);
                HasDeathIllness = AssetSecurity.Liquidation.HasFlag(LiquidationType.WithDeath);

                // Result stays null until the parent's Result changes for the first time, because
                // the handler is not called at subscription.
                SubscribeEvents();
            }
        }

        /// <summary>
        /// Setting ORs the bit in, and clearing ANDs with its complement. Example: with
        /// WithAccidentDeath and WithDeath set, unchecking WithAccidentDeath leaves WithDeath
        /// alone.
        /// </summary>
        private void FlagEnumHandler(bool ischecked, LiquidationType type)
        {
            if (ischecked)
            {
                AssetSecurity.Liquidation |= type;
            }
            else
            {
                AssetSecurity.Liquidation &= ~type;
            }
        }

        private void SubscribeEvents()
        {
            // Attaches to the parent's specific ProvisionViewModel instance; removal must use the
            // same instance and the same handler method.
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel)).AddValueChanged(Parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel)).RemoveValueChanged(Parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            // Each entry is cast to CapitalBenefitResult to read its Id, and Single requires
            // exactly one match. A null provision result sets Result to null instead.
            Result = Parent.ProvisionViewModel.Result?.AssetsDetailResult.SecurityResults.Single(security => ((CapitalBenefitResult)security).Id == AssetSecurity.Id);
            // The group name ties this refresh to LiquidationAge, whose value depends on the
            // Result just stored.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        public AssetSecurityResult Result
        {
            get { return (AssetSecurityResult) GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
        /// <summary>
        /// A dependency property with a null default, registered under the name taken from the p
        /// =&gt; p.Result expression.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<AssetSecurityViewModel>.GetPropertyName(p => p.Result), typeof(AssetSecurityResult), typeof(AssetSecurityViewModel),
                new PropertyMetadata(null));
    }
}
