/*
 * A ComboBox whose template hosts a TreeView part named PART_ItemsTreeView; its own SelectedItem
 * tracks a TreeViewItem in that tree. Selection flows both ways: the tree's SelectedItemChanged
 * event and the SelectedItem changed callback both end up in ItemsTreeViewOnSelectedItemChanged,
 * which walks the tree to select the matching item, expand its ancestors and collapse unrelated
 * branches. The isListening flag stops the nested call that assigning SelectedItem inside that
 * handler causes. Coercion rejects ToggleTreeViewItems that are not selectable; SelectedItemText
 * is rebuilt from the item's header and its parents' headers using SelectedItemTextFormat, and
 * SelectedItemChanged is raised after each change. When the template is applied with nothing
 * selected and SelectFirstItemOnItemsSourceChanged is true, the first selectable item in
 * depth-first order is chosen.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    [SuppressMessage("FxCop", "AvoidUncalledPrivateCode", Justification = "Code is called by DependencyProperties")]
    public class TreeViewComboBoxControl : ComboBox
    {
        /// <summary>
        /// Written only through the private setter, by ItemSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedItemTextProperty =
            DependencyProperty.Register(PropertyHelper<TreeViewComboBoxControl>.GetPropertyName(x => x.SelectedItemText),
                typeof(object), typeof(TreeViewComboBoxControl), new PropertyMetadata(null));

        /// <summary>
        /// Coercion runs before the changed callback, so a rejected non-selectable item never
        /// reaches ItemSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(PropertyHelper<TreeViewComboBoxControl>.GetPropertyName(x => x.SelectedItem),
                typeof(object), typeof(TreeViewComboBoxControl), new PropertyMetadata(null, ItemSelectionChanged, CoerceSelectedItem));

        /// <summary>
        /// In the format, {0} is the item's header and {1} is the text built for its parent; with
        /// the default, item "C" under "B" under root "A" reads "A, B, C".
        /// </summary>
        public static readonly DependencyProperty SelectedItemTextFormatProperty =
            DependencyProperty.Register(
                PropertyHelper<TreeViewComboBoxControl>.GetPropertyName(x => x.SelectedItemTextFormat),
                typeof(string), typeof(TreeViewComboBoxControl), new PropertyMetadata(SELECTED_ITEM_FORMAT_STRING));

        public static readonly DependencyProperty SelectFirstItemOnItemsSourceChangedProperty =
            DependencyProperty.Register(
                PropertyHelper<TreeViewComboBoxControl>.GetPropertyName(x => x.SelectFirstItemOnItemsSourceChanged),
                typeof(bool), typeof(TreeViewComboBoxControl), new PropertyMetadata(false));

        private const string SELECTED_ITEM_FORMAT_STRING = "{1}, {0}";
        /// <summary>
        /// True while no selection sync is running; set to false for the duration of
        /// ItemsTreeViewOnSelectedItemChanged.
        /// </summary>
        private bool isListening = true;
        private readonly object isListeningLock = new object();
        private TreeView itemsTreeView;

        public string SelectedItemTextFormat
        {
            get { return (string)GetValue(SelectedItemTextFormatProperty); }
            set { SetValue(SelectedItemTextFormatProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public object SelectedItemText
        {
            get { return GetValue(SelectedItemTextProperty); }
            private set { SetValue(SelectedItemTextProperty, value); }
        }

        public bool SelectFirstItemOnItemsSourceChanged
        {
            get { return (bool)GetValue(SelectFirstItemOnItemsSourceChangedProperty); }
            set { SetValue(SelectFirstItemOnItemsSourceChangedProperty, value); }
        }

        public event EventHandler<EventArgs> SelectedItemChanged;

        static TreeViewComboBoxControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewComboBoxControl), new FrameworkPropertyMetadata(typeof(TreeViewComboBoxControl)));
        }

        public override void OnApplyTemplate()
        {
            // The handler is hooked before the base call, and an absent part leaves the control
            // working without tree syncing.
            itemsTreeView = GetTemplateChild("PART_ItemsTreeView") as TreeView;
            if (itemsTreeView != null)
            {
                itemsTreeView.SelectedItemChanged += ItemsTreeViewOnSelectedItemChanged;
            }

            base.OnApplyTemplate();

            // The first-item selection happens only when nothing is selected yet and the opt-in
            // flag is set.
            if (SelectedItem == null)
            {
                SelectFirstItem();
            }
        }

        private void ItemsTreeViewOnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            lock (isListeningLock)
            {
                if (!isListening || itemsTreeView == null)
                {
                    return;
                }
                // Cleared before any work and restored in finally, so a nested call made while the
                // handler runs returns at once.
                isListening = false;
            }

            try
            {
                var newItem = routedPropertyChangedEventArgs.NewValue as TreeViewItem;
                var oldItem = routedPropertyChangedEventArgs.OldValue as TreeViewItem;

                // An unchanged item ends early; the finally block still restores isListening.
                if (newItem == oldItem)
                {
                    return;
                }

                TreeViewItem selectableItem = null;
                // Every root item must be a TreeViewItem, because the foreach casts each one; the
                // search stops at the first root that contains the match.
                foreach (TreeViewItem item in itemsTreeView.Items)
                {
                    selectableItem = CompareItems(item, newItem);
                    if (selectableItem != null)
                    {
                        break;
                    }
                }

                // Becomes null when no item matches. This assignment re-enters through
                // ItemSelectionChanged, which updates the text and raises SelectedItemChanged,
                // while its nested call into this handler returns early.
                SelectedItem = selectableItem;

                // Marked handled only when both the old and the new value are present, so the
                // first selection and a clearing keep routing.
                if (routedPropertyChangedEventArgs.NewValue != null && routedPropertyChangedEventArgs.OldValue != null)
                {
                    routedPropertyChangedEventArgs.Handled = true;
                }
            }
            finally
            {
                if (routedPropertyChangedEventArgs.NewValue is ToggleTreeViewItem toggleItem && toggleItem.IsSelectable)
                {
                    // Queued at Background priority so the drop-down closes after the current
                    // selection processing is done; it closes only for a selectable
                    // ToggleTreeViewItem.
                    Dispatcher.BeginInvoke(new Action(() => IsDropDownOpen = false), DispatcherPriority.Background);
                }

                lock (isListeningLock)
                {
                    isListening = true;
                }
            }
        }

        private static object CoerceSelectedItem(DependencyObject d, object basevalue)
        {
            // A non-selectable item is deselected in the tree, and returning UnsetValue keeps the
            // previous SelectedItem in place.
            if (basevalue is ToggleTreeViewItem treeViewItem && !treeViewItem.IsSelectable)
            {
                treeViewItem.IsSelected = false;
                return DependencyProperty.UnsetValue;
            }

            return basevalue;
        }

        private static void ItemSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TreeViewComboBoxControl item))
            {
                return;
            }

            // The text is cleared first, so a null selection leaves an empty string; any non-null
            // value must be a TreeViewItem because of the cast.
            item.SelectedItemText = string.Empty;
            if (e.NewValue != null)
            {
                item.SelectedItemText = item.GetParentString((TreeViewItem)e.NewValue);
            }

            // Synthetic event args send changes made in code or through bindings through the same
            // tree sync; when the handler itself set the value, isListening is false and this call
            // does nothing.
            item.ItemsTreeViewOnSelectedItemChanged(d, new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue));
            item.OnSelectedItemChanged();
        }

        private string GetParentString(TreeViewItem element)
        {
            // Recurses up through TreeViewItem parents; at the root only the header is used, and a
            // header that is not a string yields null.
            var result = string.Empty;
            if (element != null)
            {
               if(element.Parent is TreeViewItem parent)
               {
                   result = string.Format(CultureInfo.InvariantCulture, SelectedItemTextFormat, element.Header, GetParentString(parent));
               } 
               else
               {
                   result = element.Header as string;
               }
            }

            return result;
        }

        /// <summary>
        /// Clears IsSelected on each visited item, selects the match, expands items on the path to
        /// it and collapses searched branches that lack it; once a subtree is entered, all of its
        /// children are visited even after a match.
        /// </summary>
        private TreeViewItem CompareItems(TreeViewItem item, TreeViewItem selectedItem)
        {
            TreeViewItem itemInFocus = null;
            item.IsSelected = false;

            if (item == selectedItem)
            {
                itemInFocus = item;
                itemInFocus.IsSelected = true;
            } 
            else if (item.HasItems)
            {
                item.IsExpanded = true;
                foreach (TreeViewItem child in item.Items)
                {
                    TreeViewItem expandedItem = CompareItems(child, selectedItem);
                    if (expandedItem != null)
                    {
                        itemInFocus = expandedItem;
                    }
                }

                if (itemInFocus == null)
                {
                    item.IsExpanded = false;
                }
            }
            return itemInFocus;
        }

        private void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, new EventArgs());
        }

        private void SelectFirstItem()
        {
            // Needs both the opt-in flag and the template's tree; otherwise SelectedItem stays
            // null.
            if (SelectFirstItemOnItemsSourceChanged && itemsTreeView?.Items != null)
            {
                SelectedItem = RecurseTreeViewAndSelectFirstItem(itemsTreeView.Items);
            }
        }

        /// <summary>
        /// Preorder search in which the first selectable item wins before its children or later
        /// siblings are checked; the parents of a found descendant are expanded, and every item
        /// must be a ToggleTreeViewItem because of the foreach cast.
        /// </summary>
        private ToggleTreeViewItem RecurseTreeViewAndSelectFirstItem(ItemCollection items, ToggleTreeViewItem selectedItem = null)
        {
            foreach (ToggleTreeViewItem item in items)
            {
                if (item.IsSelectable)
                {
                    selectedItem = item;
                    selectedItem.IsSelected = true;
                    break;
                }

                // The search descends into a non-selectable item's children before moving on to
                // its next sibling.
                selectedItem = RecurseTreeViewAndSelectFirstItem(item.Items, selectedItem);

                if (selectedItem != null)
                {
                    item.IsExpanded = true;
                    break;
                }
            }

            return selectedItem;
        }
    }
}
