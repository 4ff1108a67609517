// Stand-in for DevExpress.Xpf.Editors: the combo box and text editors (shown as the WPF combo box and
// text box they derive from), mask types and the editor settings used by grid columns and bar edit items;
// written from the program's callers.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Simple, Numeric }

    /// <summary>The text box; IsReadOnly and SelectAll are the box's own.</summary>
    public class TextEdit : TextBox { }

    /// <summary>The combo box: items, selected item (two-way) and shown member are the box's own.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public string DisplayMember { get => DisplayMemberPath; set => DisplayMemberPath = value; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            OnSelectedItemChanged(e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null, SelectedItem);
        }

        protected virtual void OnSelectedItemChanged(object oldValue, object newValue) { }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public enum EditSettingsHorizontalAlignment { Default, Left, Right, Center, Stretch }

    public class BaseEditSettings : DependencyObject
    {
        public bool IsEnabled { get; set; } = true;
        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get; set; }
        public IValueConverter DisplayTextConverter { get; set; }
    }

    public class TextEditSettings : BaseEditSettings
    {
        public MaskType MaskType { get; set; }
        public string Mask { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
        public bool MaskShowPlaceHolders { get; set; } = true;
    }

    public class ComboBoxEditSettings : TextEditSettings
    {
        public object ItemsSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}
