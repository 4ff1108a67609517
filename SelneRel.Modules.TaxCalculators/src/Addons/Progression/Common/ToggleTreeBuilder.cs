using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.WpfControls.CustomControls;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common
{
    /// <summary>
    /// Builds the progression's three-level toggle tree: variants and tax payers are headers only,
    /// the domicile leaves carry their <see cref="ToggleTreeDomicile"/> as Tag.
    /// </summary>
    public static class ToggleTreeBuilder
    {
        public static ObservableCollection<ToggleTreeViewItem> InitializeToggleTreeView(IEnumerable<ToggleTreeVariant> variants)
        {
            var tree = new ObservableCollection<ToggleTreeViewItem>();
            foreach (var variant in variants)
            {
                // Variant and tax payer items are marked not selectable, so GetFirstSelectableItem
                // never returns a header.
                var variantItem = new ToggleTreeViewItem { Header = variant.Description, IsSelectable = false };
                foreach (var taxPayer in variant.TaxPayers)
                {
                    var taxPayerItem = new ToggleTreeViewItem { Header = taxPayer.Description, IsSelectable = false };
                    foreach (var domicile in taxPayer.Domiciles)
                    {
                        // Leaves keep the control's default IsSelectable. The domicile is stored
                        // in Tag so a selection can be mapped back to it.
                        taxPayerItem.Items.Add(new ToggleTreeViewItem { Header = domicile.Description, Tag = domicile });
                    }

                    variantItem.Items.Add(taxPayerItem);
                }

                tree.Add(variantItem);
            }

            return tree;
        }

        /// <summary>
        /// The first selectable leaf, depth first; null when there is none.
        /// </summary>
        public static ToggleTreeViewItem GetFirstSelectableItem(IEnumerable<ToggleTreeViewItem> items)
        {
            foreach (var item in items)
            {
                // An item with children is never returned itself, even if it is selectable. Only
                // its descendants are searched.
                if (item.Items.Count > 0)
                {
                    var child = GetFirstSelectableItem(item.Items.Cast<ToggleTreeViewItem>());
                    if (child != null)
                        return child;
                    // A subtree with no selectable leaf moves the search on to the next sibling.
                    continue;
                }

                if (item.IsSelectable)
                    return item;
            }

            return null;
        }
    }
}
