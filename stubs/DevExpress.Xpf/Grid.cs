// Stand-in for DevExpress.Xpf.Grid: the data grid (shown as the WPF DataGrid it derives from, one text
// column per grid column), its columns, table view and clipboard event; written from the program's
// callers and views.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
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

        /// <summary>The DataGrid column that shows this column's field, or its cell template.</summary>
        internal DataGridColumn CreateColumn()
        {
            DataGridColumn column = CellTemplate != null
                ? new DataGridTemplateColumn { CellTemplate = CellTemplate }
                : new DataGridTextColumn { Binding = Binding ?? new Binding(FieldName) };
            column.Header = Header ?? FieldName;
            column.IsReadOnly = !AllowEditing;
            column.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            if (!double.IsNaN(Width)) column.Width = Width;
            return column;
        }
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

    /// <summary>The rows of ItemsSource in a DataGrid; CurrentItem is the grid's own. Without columns the
    /// grid makes one per property of the rows.</summary>
    [ContentProperty(nameof(Columns))]
    public class GridControl : DataGrid
    {
        private DataViewBase view;

        public GridControl()
        {
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public new GridColumnCollection Columns { get; } = new();

        public DataViewBase View
        {
            get => view;
            set
            {
                view = value;
                IsReadOnly = value is { AllowEditing: false };
                if (value is TableView { AutoWidth: true }) ColumnWidth = new DataGridLength(1, DataGridLengthUnitType.Star);
            }
        }

        public event CopyingToClipboardEventHandler CopyingToClipboard;

        /// <summary>The positions of the selected rows in the items.</summary>
        public int[] GetSelectedRowHandles() => SelectedItems.Cast<object>().Select(item => Items.IndexOf(item)).Where(i => i >= 0).ToArray();

        /// <summary>The text of the row's field, read by the column's field name.</summary>
        public string GetCellDisplayText(int rowHandle, GridColumn column)
        {
            var row = rowHandle >= 0 && rowHandle < Items.Count ? Items[rowHandle] : null;
            var value = row == null || column?.FieldName == null ? null : row.GetType().GetProperty(column.FieldName)?.GetValue(row);
            return value?.ToString() ?? string.Empty;
        }

        protected override void OnExecutedCopy(System.Windows.Input.ExecutedRoutedEventArgs args)
        {
            var e = new CopyingToClipboardEventArgs();
            CopyingToClipboard?.Invoke(this, e);
            if (!e.Handled) base.OnExecutedCopy(args);
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Columns.Clear();
            foreach (var column in Columns.OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex)) base.Columns.Add(column.CreateColumn());
            AutoGenerateColumns = Columns.Count == 0;
        }
    }
}
