/*
 * Adds an IsSelectable flag, default true, to TreeViewItem; TreeViewComboBoxControl reads it to
 * refuse selecting an item and to decide whether to close its drop-down after a selection.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    public class ToggleTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register(PropertyHelper<ToggleTreeViewItem>.GetPropertyName(x => x.IsSelectable),
                typeof(bool), typeof(ToggleTreeViewItem), new PropertyMetadata(true));

        public bool IsSelectable
        {
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }
    }
}
