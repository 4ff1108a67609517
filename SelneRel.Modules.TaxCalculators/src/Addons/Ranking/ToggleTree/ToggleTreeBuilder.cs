/*
 * Builds a three-level tree of ToggleTreeViewItem from variant, tax payer and domicile models.
 * Variant and tax payer nodes are headers made non-selectable. Each domicile leaf keeps its model
 * object in Tag, so a selected item can be mapped back to its data. GetFirstSelectableItem then
 * walks the finished tree depth-first to find an initial selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.WpfControls.CustomControls;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree
{
    public class ToggleTreeBuilder<TVariant, TTaxPayer, TDomicile>
    {
        public static ObservableCollection<ToggleTreeViewItem> InitializeToggleTreeView(
            IEnumerable<ToggleTreeVariant<TVariant, TTaxPayer, TDomicile>> variants)
        {
            // The per-level helpers are instance methods, so the static entry point creates a
            // builder just to call them.
            var builder = new ToggleTreeBuilder<TVariant, TTaxPayer, TDomicile>();

            var variantToggleTree = new ObservableCollection<ToggleTreeViewItem>();
            foreach (var variant in variants)
            {
                var variantItem = new ToggleTreeViewItem
                {
                    Header = variant.Description,
                    IsSelectable = false,
                };

                var childItems = builder.GetToggleTreeViewItems(variant);
                foreach (var childItem in childItems)
                {
                    variantItem.Items.Add(childItem);
                }
                
                variantToggleTree.Add(variantItem);
            }

            return variantToggleTree;
        }

        /// <summary>
        /// Searches depth-first in list order. A node with children is never returned itself, only
        /// one of its descendants. Example: if the first variant's tax payers all have no
        /// domiciles, the search moves on to the next variant's leaves.
        /// </summary>
        public static ToggleTreeViewItem GetFirstSelectableItem(IEnumerable<ToggleTreeViewItem> items)
        {
            foreach (var item in items)
            {
                if (item.Items.Count > 0)
                {
                    // The children are copied into a list so the recursive call gets a typed
                    // sequence from the untyped Items collection.
                    var selectableChild = GetFirstSelectableItem(item.Items.Cast<ToggleTreeViewItem>().ToList());
                    if (selectableChild != null)
                    {
                        return selectableChild;
                    }

                    // Skips testing a parent itself when nothing below it is selectable.
                    continue;
                }

                // A childless node reaches this check, including a tax payer with no domiciles.
                // That node fails the check because the builder set IsSelectable to false.
                if (item.IsSelectable)
                {
                    return item;
                }
            }

            return null;
        }

        private List<ToggleTreeViewItem> GetToggleTreeViewItems(
            ToggleTreeVariant<TVariant, TTaxPayer, TDomicile> variant)
        {
            var items = new List<ToggleTreeViewItem>();
            foreach (var taxPayer in variant.TaxPayers)
            {
                var taxPayerItem = new ToggleTreeViewItem
                {
                    Header = taxPayer.Description,
                    IsSelectable = false,
                };
                
                var childItems = GetToggleTreeViewItems(taxPayer);
                foreach (var childItem in childItems)
                {
                    taxPayerItem.Items.Add(childItem);
                }

                items.Add(taxPayerItem);
            }

            return items;
        }

        private List<ToggleTreeViewItem> GetToggleTreeViewItems(
            ToggleTreeTaxPayer<TVariant, TTaxPayer, TDomicile> taxPayerViewModel)
        {
            // IsSelectable is not set on the leaves, so they keep the control's default.
            return taxPayerViewModel.Domiciles
                .Select(domicile => new ToggleTreeViewItem { Header = GetDomicileName(domicile), Tag = domicile })
                .ToList();
        }

        private string GetDomicileName(ToggleTreeDomicile<TVariant, TTaxPayer, TDomicile> domicile)
        {
            // The "{0}" format returns the description unchanged, or an empty string when it is
            // null.
            return string.Format(CultureInfo.InvariantCulture, "{0}", domicile.Description);
        }
    }
}
