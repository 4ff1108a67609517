// Stand-in for DevExpress.Xpf.Grid: the data grid, its columns, table view and clipboard event;
// written from the program's callers and views. Renders nothing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : FrameworkContentElement
    {
        public object Header { get; set; }
        public string FieldName { get; set; }
        public BindingBase Binding { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public bool Visible { get; set; } = true;
        public double Width { get; set; } = double.NaN;
        public bool AllowEditing { get; set; } = true;
        public DataTemplate CellTemplate { get; set; }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn> { }

    public class DataViewBase : FrameworkContentElement
    {
        public bool AllowEditing { get; set; } = true;
    }

    public class TableView : DataViewBase
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool AutoWidth { get; set; }
    }

    public class CopyingToClipboardEventArgs : RoutedEventArgs { }

    public delegate void CopyingToClipboardEventHandler(object sender, CopyingToClipboardEventArgs e);

    [ContentProperty(nameof(Columns))]
    public class GridControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(GridControl));
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(GridControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public GridColumnCollection Columns { get; } = new();
        public DataViewBase View { get; set; }

        public event CopyingToClipboardEventHandler CopyingToClipboard;

        /// <summary>No row is ever selected here: the stand-in shows no rows.</summary>
        public int[] GetSelectedRowHandles() => new int[0];

        /// <summary>The text of the row's field, read by the column's field name.</summary>
        public string GetCellDisplayText(int rowHandle, GridColumn column)
        {
            var row = (ItemsSource as IEnumerable)?.Cast<object>().ElementAtOrDefault(rowHandle);
            var value = row == null || column?.FieldName == null ? null : row.GetType().GetProperty(column.FieldName)?.GetValue(row);
            return value?.ToString() ?? string.Empty;
        }
    }
}
