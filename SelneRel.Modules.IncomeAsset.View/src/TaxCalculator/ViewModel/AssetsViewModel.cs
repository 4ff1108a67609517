/*
 * Shows the calculated results of one income asset. It is the base for the editable asset row.
 * Totals are read by casting Result to ResultBase. Tooltips explain partial or reduced taxation of
 * assets and income. Properties fall back to 0 or null while no Result exists. When Result
 * changes, every derived property and the tooltip template are raised again.
 */
using System.ComponentModel;
using System.Windows;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic.Enums;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class AssetsViewModel : EditObjectBaseViewModel<DetailAssetsResult, IncomeDetailAsset>
    {
        #region constructor

        public AssetsViewModel(IncomeDetailAsset asset) : base(asset)
        {
            PropertyChanged += OnResultValueChanged;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Null when there is no Result or when its federal total is null. Otherwise it is the
        /// underlying decimal value.
        /// </summary>
        public decimal? TotalIncomeFederal
        {
            get { return Result == null
                             ? null
                             : ((ResultBase)Result).TotalIncomeFederal == null
                                   ? null
                                   : (decimal?) ((ResultBase)Result).TotalIncomeFederal.Value; }
        }

        public decimal TotalIncomeCanton
        {
            get { return Result == null ? 0 : ((ResultBase)Result).TotalIncomeCanton; }
        }

        public decimal TotalAsset
        {
            get { return Result == null ? 0 : ((ResultBase)Result).TotalAsset; }
        }

        public object PartialTaxationAssetsTooltip
        {
            get
            {
                object result = null;
                // A tooltip appears only when Result marks the asset as partially taxed; otherwise
                // the property is null.
                if (Result != null && Result.PartialTaxationAssets)
                    result = InfoTooltipObject.CreateTooltip
                        (InfoTooltipStateType.Info,
                         Properties.Resources.TooltipTextPartialTaxationAssetTitel,
                         Properties.Resources.TooltipTextPartialTaxationAsset);

                return result;
            }
        }

        public object PartialTaxationIncomeTooltip
        {
            get
            {
                object result = null;
                if (Result == null)
                    return null;

                // Partial taxation of income takes precedence. The reduced-taxation tooltip is
                // shown only when income is not partially taxed, and it reuses the asset tooltip
                // title.
                if (Result.PartialTaxationIncome)
                {
                    result = InfoTooltipObject.CreateTooltip
                        (InfoTooltipStateType.Info,
                         Properties.Resources.TooltipTitlePartialTaxationIncome,
                         Properties.Resources.TooltipTextPartialTaxationIncome);
                }
                else
                {
                    if (Result.AssetIncomeReducedTaxation)
                        result = InfoTooltipObject.CreateTooltip
                            (InfoTooltipStateType.Info,
                             Properties.Resources.TooltipTextPartialTaxationAssetTitel,
                             Properties.Resources.TooltipTextPartialTaxationReducedIncome);
                }

                return result;
            }
        }

        public DataTemplate TooltipTemplate
        {
            get { return InfoTooltipObject.GetDataTemplate(); }
        }

        #endregion

        /// <summary>
        /// Subscribed in the constructor; notifications for any property other than Result are
        /// ignored, including those RefreshProperties raises.
        /// </summary>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != PropertyHelper<AssetsViewModel>.GetPropertyName(() => Result))
                return;
            
            RefreshProperties();
        }

        /// <summary>
        /// Raises each property that depends on Result so bound controls re-read them after a
        /// recalculation.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => TotalIncomeFederal);
            RaisePropertyChanged(() => TotalIncomeCanton);
            RaisePropertyChanged(() => TotalAsset);
            RaisePropertyChanged(() => PartialTaxationAssetsTooltip);
            RaisePropertyChanged(() => PartialTaxationIncomeTooltip);
            RaisePropertyChanged(() => TooltipTemplate);
        }
    }
}
