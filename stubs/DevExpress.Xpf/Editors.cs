// Stand-in for DevExpress.Xpf.Editors: the combo box and text editors, mask types and the editor
// settings used by grid columns and bar edit items; written from the program's callers. Renders nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Simple, Numeric }

    public class BaseEdit : Control
    {
        public bool IsReadOnly { get; set; }
    }

    public class TextEdit : BaseEdit
    {
        /// <summary>Selects the whole text; the stand-in shows no text, so nothing happens.</summary>
        public void SelectAll() { }
    }

    public class ComboBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(ComboBoxEdit));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ComboBoxEdit)d).OnSelectedItemChanged(e.OldValue, e.NewValue)));

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string DisplayMember { get; set; }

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
