/*
 * Base view model for the ranking parameter panel: it holds the ranking parameter, the detail view
 * and the messenger, and shows a toggle tree of variants, tax payers and domiciles. The
 * constructor builds the tree through ToggleTreeBuilder and selects its first selectable item.
 * Each selection of a domicile node is passed to the subclass through UpdateSelectedDomicile
 * inside a delayed-recalculation scope of the calculation logic.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Mvvm;
using LorroTia.EvriVia.WpfControls.CustomControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    public abstract class RankingParamViewModel<TVariant, TTaxPayer, TDomicile, TRankingParameter, TRankingResult>
        : ViewModelBase
    {
        private readonly CalculationLogic<TRankingResult> logic;

        protected RankingParamViewModel(IEnumerable<ToggleTreeVariant<TVariant, TTaxPayer, TDomicile>> toggleTreeVariants, UserControl paramDetailView,
            Messenger messenger, TRankingParameter rankParameter, CalculationLogic<TRankingResult> logic)
        {
            // logic must be assigned before InitializeToggleTreeView, because selecting the first
            // item there can enter the SelectedToggleTreeViewItem setter, which uses logic.
            this.logic = logic;
            RankParameter = rankParameter;
            ParamDetailView = paramDetailView;
            Messenger = messenger;
            InitializeToggleTreeView(toggleTreeVariants);
        }

        public TRankingParameter RankParameter { get; set; }
        public Messenger Messenger { get; private set; }

        public UserControl ParamDetailView { get; set; }


        ObservableCollection<ToggleTreeViewItem> toggleTreeViewItems;
        public ObservableCollection<ToggleTreeViewItem> ToggleTreeViewItems
        {
            get { return toggleTreeViewItems; }
            set
            {
                toggleTreeViewItems = value;
                RaisePropertyChanged(() => ToggleTreeViewItems);
            }
        }

        ToggleTreeViewItem selectedToggleTreeViewItem;

        public ToggleTreeViewItem SelectedToggleTreeViewItem
        {
            get { return selectedToggleTreeViewItem; }
            set
            {
                // Reselecting the current item returns at once, so the update and recalculation
                // scope do not run twice for the same selection.
                if (selectedToggleTreeViewItem == value)
                {
                    return;
                }

                // The new selection is stored even when it is null or not a domicile node; those
                // cases end here without change notification or update.
                selectedToggleTreeViewItem = value;

                var toggleTreeDomicile = value != null
                    ? ((ToggleTreeViewItem) value).Tag as ToggleTreeDomicile<TVariant, TTaxPayer, TDomicile>
                    : null;

                if (toggleTreeDomicile != null)
                {
                    // UpdateSelectedDomicile and the change notification run inside the scope
                    // returned by RecalculateDelayed, which the using block disposes on exit,
                    // including when an exception is thrown.
                    using (logic.RecalculateDelayed())
                    {
                        TDomicile domicile = toggleTreeDomicile.DomicileTag;
                        TVariant variant = toggleTreeDomicile.VariantTag;
                        TTaxPayer taxPayer = toggleTreeDomicile.TaxPayerTag;

                        UpdateSelectedDomicile(variant, taxPayer, domicile);

                        RaisePropertyChanged(() => SelectedToggleTreeViewItem);
                    }
                }
            }
        }

        protected abstract void UpdateSelectedDomicile(TVariant variant, TTaxPayer taxPayer, TDomicile domicile);

        private void InitializeToggleTreeView(IEnumerable<ToggleTreeVariant<TVariant, TTaxPayer, TDomicile>> toggleTreeVariants)
        {
            ToggleTreeViewItems = ToggleTreeBuilder<TVariant, TTaxPayer, TDomicile>.InitializeToggleTreeView(toggleTreeVariants);
            SelectedToggleTreeViewItem = ToggleTreeBuilder<TVariant, TTaxPayer, TDomicile>.GetFirstSelectableItem(ToggleTreeViewItems);
        }
    }
}
