/*
 * Lets a DevExpress ComboBoxEdit be driven by a collection of strings and a selected string. Each
 * string in ItemsSourceString is wrapped in an EncapsulatedString, and the wrappers form the real
 * ItemsSource, displayed through DisplayMember. Later edits to the string collection are mirrored
 * into that wrapper list through its CollectionChanged event. SelectedString and SelectedItem are
 * kept in step both ways: choosing an item writes its text to SelectedString, and setting
 * SelectedString selects the first wrapper with the same text. Ordinal comparisons on both sides
 * stop the two updates from feeding each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Properties;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// <para>Implementation of DevExpress.Xpf.Editors.ComboBoxEdit WPF Control</para>
    /// <para>The main difference from native Control is possibility to operate with strings as typed Items</para>
    /// </summary>
    /// <example>
    /// <code>
    /// neededComboBox.ItemsSourceString = new ObservableCollection&lt;string&gt;(new List&lt;string&gt;
    ///                                {
    ///                                    "test1",
    ///                                    "test2",
    ///                                    "test3"
    ///                                }
    ///       );
    /// </code>
    /// </example>
    /// <seealso cref="ComboBoxEdit"/>
    public class ComboBoxEditString : ComboBoxEdit
    {
        #region constructors

        /// <summary>
        /// At construction ItemsSourceString and SelectedString are still null, so this leaves
        /// ItemsSource null and the selection unchanged. The same two steps run again when bound
        /// values arrive.
        /// </summary>
        public ComboBoxEditString()
        {
            InitializeCollection();
            SetSelectedStringAsSelectedItem();
        }

        #endregion constructors

        #region public properties 

        #region dependency properties

        public static readonly DependencyProperty SelectedStringProperty =
            DependencyProperty.Register(PropertyHelper<ComboBoxEditString>.GetPropertyName(p => p.SelectedString),
                typeof (string),
                typeof (ComboBoxEditString),
                new PropertyMetadata(null, SelectedStringChanged));

        public string SelectedString
        {
            get { return (string) GetValue(SelectedStringProperty); }
            set { SetValue(SelectedStringProperty, value); }
        }

        /// <summary>
        /// Typed as ObservableCollection so that its CollectionChanged event can be followed; a
        /// value of any other collection type is rejected by the dependency property's type check.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceStringProperty =
            DependencyProperty.Register(PropertyHelper<ComboBoxEditString>.GetPropertyName(p => p.ItemsSourceString),
                typeof (ObservableCollection<string>),
                typeof (ComboBoxEditString),
                new PropertyMetadata(null, ItemsSourceStringChanged));

        public ObservableCollection<string> ItemsSourceString
        {
            get { return (ObservableCollection<string>) GetValue(ItemsSourceStringProperty); }
            set { SetValue(ItemsSourceStringProperty, value); }
        }

        #endregion

        #endregion public properties 

        #region private classes

        /// <summary>
        /// Each string gets its own wrapper object, so equal strings appear as distinct items.
        /// Lookups by text always take the first match.
        /// </summary>
        private class EncapsulatedString
        {
            public EncapsulatedString(string value)
            {
                Value = value;
            }

            public string Value { get; private set; }
        }

        #endregion private classes

        #region private methods

        #region dependency properties changed

        protected override void OnSelectedItemChanged(object oldValue, object newValue)
        {
            base.OnSelectedItemChanged(oldValue, newValue);

            // Any new value that is not a wrapper, including null, clears SelectedString.
            var newStringed = newValue as EncapsulatedString;
            if (newStringed == null)
            {
                SelectedString = null;
            }
            else
            {
                // Writing only on a real text change means the resulting SelectedStringChanged
                // call, which compares the same two texts, leaves SelectedItem alone.
                if (!string.Equals(newStringed.Value, SelectedString, StringComparison.Ordinal))
                {
                    SelectedString = newStringed.Value;
                }
            }
        }

        private static void SelectedStringChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs
                dependencyPropertyChangedEventArgs)
        {
            var comboBoxEditString = (ComboBoxEditString) dependencyObject;
            var oldValue = (string) dependencyPropertyChangedEventArgs.OldValue;
            var newValue = (string) dependencyPropertyChangedEventArgs.NewValue;

            comboBoxEditString.OnSelectedStringChanged(oldValue, newValue);
        }

        /// <summary>
        /// Virtual hook. An override that skips this body stops SelectedString from moving the
        /// selection.
        /// </summary>
        protected virtual void OnSelectedStringChanged(string oldValue, string newValue)
        {
            SetSelectedStringAsSelectedItem();
        }

        private static void ItemsSourceStringChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs
                dependencyPropertyChangedEventArgs)
        {
            var dxComboBox = (ComboBoxEditString) dependencyObject;
            var oldValue = (ObservableCollection<string>) dependencyPropertyChangedEventArgs.OldValue;
            var newValue = (ObservableCollection<string>) dependencyPropertyChangedEventArgs.NewValue;

            dxComboBox.OnItemsSourceStringChanged(oldValue, newValue);
        }

        protected virtual void OnItemsSourceStringChanged(ObservableCollection<string> oldValue,
            ObservableCollection<string> newValue)
        {
            // Unhooking the old collection stops its later edits from reaching the rebuilt wrapper
            // list.
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= ItemsSourceStringCollectionChanged;
            }
            InitializeCollection();
            // The new wrappers are fresh objects, so the selection is looked up again by
            // SelectedString's text.
            SetSelectedStringAsSelectedItem();
        }

        #endregion dependency properties changed

        /// <summary>
        /// Mirrors changes of ItemsSourceString into the wrapper list. Added strings are appended
        /// at the end whatever index they were inserted at. Replace and Move act on the first
        /// wrapper with the same text.
        /// </summary>
        private void ItemsSourceStringCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If ItemsSource has been replaced by something other than the wrapper collection,
            // edits are ignored.
            var itemsSource = ItemsSource as ObservableCollection<EncapsulatedString>;
            if (itemsSource != null)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Example: inserting "b" at index 0 of ["a"] gives the strings ["b","a"]
                        // but the wrappers ["a","b"].
                        itemsSource.AddRange(e.NewItems.Cast<string>()
                                              .Select(p => new EncapsulatedString(p)));
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (string oldItem in e.OldItems)
                        {
                            // Removes the first wrapper with that text, so with duplicates it may
                            // not be the wrapper at the removed index. First throws if no wrapper
                            // has the text.
                            itemsSource.Remove(itemsSource.First(p => p.Value == oldItem));
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        itemsSource.Clear();
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // OldItems[i] is paired with NewItems[i]. Each new wrapper goes into the
                        // slot of the first wrapper whose text matches the old string.
                        for (var i = 0; i < e.OldItems.Count; i++)
                        {
                            var replacedItem = (string) e.OldItems[i];
                            var replacedWrapper = itemsSource.First(p => p.Value == replacedItem);
                            itemsSource[itemsSource.IndexOf(replacedWrapper)] = new EncapsulatedString((string) e.NewItems[i]);
                        }
                        break;
                    case NotifyCollectionChangedAction.Move:
                        // Only the first moved item is handled: its first matching wrapper is
                        // moved to NewStartingIndex.
                        var movedItem = (string) e.OldItems[0];
                        var movedWrapper = itemsSource.First(p => p.Value == movedItem);
                        itemsSource.Move(itemsSource.IndexOf(movedWrapper), e.NewStartingIndex);
                        break;
                    default:
                        throw new NotImplementedException(Properties.Resources.ExceptionTextComboboxEditStringOperationUnsupported);
                }
            }
        }

        private void InitializeCollection()
        {
            if (ItemsSourceString != null)
            {
                // Detaching before attaching keeps the handler registered once, even when this
                // method runs more than once for the same collection.
                ItemsSourceString.CollectionChanged -= ItemsSourceStringCollectionChanged;
            }
            if (ItemsSourceString == null)
            {
                ItemsSource = null;
            }
            else
            {
                ItemsSourceString.CollectionChanged += ItemsSourceStringCollectionChanged;
                var encapsulatedStrings =
                    new ObservableCollection<EncapsulatedString>().AddRangeSelf(
                        ItemsSourceString.Select(p => new EncapsulatedString(p)));
                // Makes the editor display each wrapper's Value text.
                DisplayMember = PropertyHelper<EncapsulatedString>.GetPropertyName(p => p.Value);
                ItemsSource = encapsulatedStrings;
            }
        }

        /// <summary>
        /// Example: SelectedString is "test2" while SelectedItem wraps "test1", so the first
        /// wrapper with "test2" is selected. If no wrapper matches, or ItemsSource holds no
        /// wrappers, SelectedItem becomes null; if that changes the selection,
        /// OnSelectedItemChanged then clears SelectedString as well.
        /// </summary>
        private void SetSelectedStringAsSelectedItem()
        {
            var selectedString = SelectedString;
            string showValue = null;
            var isString = SelectedItem as EncapsulatedString;
            if (isString != null)
            {
                showValue = isString.Value;
            }

            EncapsulatedString choosenItem = null;
            // Equal texts, including both null, mean the current selection already fits and is
            // left alone, so a duplicate string chosen by the user is not switched to its first
            // copy.
            if (!string.Equals(selectedString, showValue, StringComparison.Ordinal))
            {
                var itemsSource = ItemsSource as ObservableCollection<EncapsulatedString>;
                if (itemsSource != null)
                {
                    choosenItem = itemsSource.FirstOrDefault(p => string.Equals(p.Value, selectedString, StringComparison.Ordinal));
                }
                SelectedItem = choosenItem;
            }
        }

        #endregion
    }
}
