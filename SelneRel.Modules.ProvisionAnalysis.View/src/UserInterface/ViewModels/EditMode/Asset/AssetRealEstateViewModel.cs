/*
 * Presents one real-estate asset to the WPF edit form and passes each edited value straight into
 * the wrapped AssetRealEstate model, raising a change notification after each write. Four checkbox
 * booleans mirror single bits of the model's Liquidation flags. Initialize copies those bits into
 * the booleans, and each boolean setter writes its bit back through FlagEnumHandler. The view
 * model also watches the parent ProvisionViewModel's Result dependency property, and on each
 * change it picks its own entry from the real-estate results by Id. Initialize attaches that
 * listener and Dispose detaches it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset
{
    public class AssetRealEstateViewModel : AssetViewModelBase
    {
        /// <summary>
        /// Must match the PropertyChangedGroup attribute on LiquidationAge and the
        /// RaisePropertyChangedForGroup call in EditProvisionResultChanged.
        /// </summary>
        private const string RESULT_GROUP = "ResultGroup";

        /// <summary>
        /// The model is assigned before Initialize because Initialize reads its Liquidation flags
        /// right away.
        /// </summary>
        public AssetRealEstateViewModel(DetailVmAsset parent, AssetRealEstate assetRealEstate) : base(parent)
        {
            AssetRealEstate = assetRealEstate;
            Initialize();
        }

        public AssetRealEstate AssetRealEstate { get; private set; }

        public override string Description
        {
            get { return AssetRealEstate.Description; }
            set
            {
                // The model write and its notification both run inside the scope returned by
                // RecalcDelayed, which the using block disposes after both finish; the other
                // model-backed setters repeat this pattern.
                using (RecalcDelayed())
                {
                    AssetRealEstate.Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        public decimal CommercialPropertyValue
        {
            get { return AssetRealEstate.CommercialPropertyValue; }
            set
            {
                using (RecalcDelayed())
                {
                    AssetRealEstate.CommercialPropertyValue = value;
                    RaisePropertyChanged(nameof(CommercialPropertyValue));
                }
            }
        }

        private bool disabilityIllness;

        public bool HasDisabilityIllness
        {
            get { return disabilityIllness; }
            set
            {
                // The field keeps the checkbox state for the getter, and the model bit is set or
                // cleared to match; assigning the same value again leaves the flags as they were.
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

        public decimal AnnualRentalIncome
        {
            get { return AssetRealEstate.AnnualRentalIncome; }
            set
            {
                using (RecalcDelayed())
                {
                    AssetRealEstate.AnnualRentalIncome = value;
                    RaisePropertyChanged(nameof(AnnualRentalIncome));
                }
            }
        }

        public decimal AnnualExpenses
        {
            get { return AssetRealEstate.AnnualExpenses; }
            set
            {
                using (RecalcDelayed())
                {
                    AssetRealEstate.AnnualExpenses = value;
                    RaisePropertyChanged(nameof(AnnualExpenses));
                }
            }
        }

        public DateTime? SellDate
        {
            get { return AssetRealEstate.SellDate; }
            set
            {
                using (RecalcDelayed())
                {
                    // Only the date part is kept, so a value with a time of day is stored as
                    // midnight of that day, and null clears the sell date.
                    AssetRealEstate.SellDate = value?.Date;
                    // The rule receives the whole provision variant reached through Parent, not
                    // just this asset, and runs after the new date is already stored.
                    BusinessRules.ValidateAssetsRealEstateDates(Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(SellDate));
                }
            }
        }

        /// <summary>
        /// Null until a result has arrived, and again whenever the parent's result is null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)] public int? LiquidationAge => Result?.LiquidationAge;

        public override void RemoveAsset()
        {
            Parent.RemoveAssetRealEstate(this);
        }

        public override void Dispose()
        {
            UnsubscribeEvents();
        }

        private void Initialize()
        {
            // Each assignment goes through its setter, so every bit is written back with the value
            // it already had, leaving Liquidation unchanged while a notification is raised for
            // each checkbox.
            using (RecalcDelayed())
            {
                //Create two-way binding of enum to checkbox values in the gui
                HasDisabilityAccident = AssetRealEstate.Liquidation.HasFlag(LiquidationType.WithAccidentDisability);
                HasDisabilityIllness = AssetRealEstate.Liquidation.HasFlag(LiquidationType.WithIllness);
                HasDeathAccident = AssetRealEstate.Liquidation.HasFlag(LiquidationType.WithAccidentDeath);
                HasDeathIllness = AssetRealEstate.Liquidation.HasFlag(LiquidationType.WithDeath);

                SubscribeEvents();
            }
        }

        /// <summary>
        /// Checked ORs the bit in, and unchecked ANDs with its complement; all other bits are
        /// untouched. Example: with WithIllness and WithDeath set, unchecking WithDeath leaves only
        /// WithIllness.
        /// </summary>
        private void FlagEnumHandler(bool ischecked, LiquidationType type)
        {
            if (ischecked)
            {
                AssetRealEstate.Liquidation |= type;
            }
            else
            {
                AssetRealEstate.Liquidation &= ~type;
            }
        }

        private void SubscribeEvents()
        {
            // The handler fires on changes of Result on the parent's ProvisionViewModel instance
            // and stays attached until UnsubscribeEvents removes the same method.
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel)).AddValueChanged(Parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel)).RemoveValueChanged(Parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            // A null provision result makes Result null; otherwise Single requires exactly one
            // real-estate result with this asset's Id and throws if none or several match.
            Result = Parent.ProvisionViewModel.Result?.AssetsDetailResult.RealestateResults.Single(misc => misc.Id == AssetRealEstate.Id);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        public AssetRealestateResult Result
        {
            get { return (AssetRealestateResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
        /// <summary>
        /// Registered with a null default, and its name is taken from the p =&gt; p.Result
        /// expression instead of a string literal.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<AssetRealEstateViewModel>.GetPropertyName(p => p.Result), typeof(AssetRealestateResult), typeof(AssetRealEstateViewModel), new PropertyMetadata(null));
    }
}
