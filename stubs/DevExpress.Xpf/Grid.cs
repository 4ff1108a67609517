// Stand-in for DevExpress.Xpf.Grid: the data grid (shown as the WPF DataGrid it derives from, one text
// column per grid column, given in XAML or by a view model's ColumnsSource, directly or through the column
// generator template), its columns, table view and clipboard event; written from the program's callers and views.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(GridColumn));
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(GridColumn));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public BindingBase Binding { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public bool Visible { get; set; } = true;
        public double Width { get; set; } = double.NaN;
        public bool AllowEditing { get; set; } = true;
        public DataTemplate CellTemplate { get; set; }

        /// <summary>The DataGrid column that shows this column's field, or its cell template. A field's text
        /// follows the edit settings: a numeric mask is its format, the display converter its converter.</summary>
        internal DataGridColumn CreateColumn()
        {
            DataGridColumn column = CellTemplate != null
                ? new CellTemplateColumn { CellTemplate = CellTemplate, FieldName = FieldName }
                : new DataGridTextColumn { Binding = Binding ?? CreateFieldBinding() };
            if (column is DataGridTextColumn && EditSettings?.HorizontalContentAlignment == EditSettingsHorizontalAlignment.Right)
            {
                var style = new Style(typeof(TextBlock));
                style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
                ((DataGridTextColumn)column).ElementStyle = style;
            }
            column.Header = Header ?? FieldName;
            column.IsReadOnly = !AllowEditing || EditSettings is { IsEnabled: false };
            column.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            if (!double.IsNaN(Width)) column.Width = Width;
            return column;
        }

        private Binding CreateFieldBinding()
        {
            var binding = new Binding(FieldName) { Converter = EditSettings?.DisplayTextConverter };
            if (EditSettings is TextEditSettings { MaskType: MaskType.Numeric, MaskUseAsDisplayFormat: true } settings && !string.IsNullOrEmpty(settings.Mask))
                binding.StringFormat = "{0:" + settings.Mask + "}";
            return binding;
        }
    }

    /// <summary>What a column's cell template is shown with: the row and the value of the column's field.</summary>
    public class GridCellData(object row, object value)
    {
        public object Row { get; } = row;
        public object Value { get; } = value;
    }

    /// <summary>A DataGrid column that shows its cell template over the row's GridCellData.</summary>
    internal class CellTemplateColumn : DataGridTemplateColumn
    {
        public string FieldName { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var value = dataItem == null || FieldName == null ? null : dataItem.GetType().GetProperty(FieldName)?.GetValue(dataItem);
            return new ContentPresenter { ContentTemplate = CellTemplate, Content = new GridCellData(dataItem, value) };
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

    /// <summary>The rows of ItemsSource in a DataGrid. CurrentItem is the grid's own, bound two-way and shown
    /// as the selected row. The columns are those of ColumnsSource where it is set; without columns the grid
    /// makes one per property of the rows. No new-item row is shown.</summary>
    [ContentProperty(nameof(Columns))]
    public class GridControl : DataGrid
    {
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(nameof(ColumnsSource), typeof(IEnumerable), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).OnColumnsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));
        public static readonly DependencyProperty ColumnGeneratorTemplateProperty = DependencyProperty.Register(nameof(ColumnGeneratorTemplate), typeof(DataTemplate), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).OnColumnsSourceItemsChanged(null, null)));

        private DataViewBase view;

        static GridControl()
        {
            CurrentItemProperty.OverrideMetadata(typeof(GridControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { if (((GridControl)d).SelectedItem != e.NewValue) ((GridControl)d).SelectedItem = e.NewValue; }));
        }

        public GridControl()
        {
            CanUserAddRows = false;
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public new GridColumnCollection Columns { get; } = new();

        /// <summary>The columns a view model hands the grid; they replace the grid's columns and follow the
        /// source's changes.</summary>
        public IEnumerable ColumnsSource { get => (IEnumerable)GetValue(ColumnsSourceProperty); set => SetValue(ColumnsSourceProperty, value); }

        /// <summary>Makes the column of a ColumnsSource item that is no GridColumn: the template's GridColumn,
        /// with the item as its data context.</summary>
        public DataTemplate ColumnGeneratorTemplate { get => (DataTemplate)GetValue(ColumnGeneratorTemplateProperty); set => SetValue(ColumnGeneratorTemplateProperty, value); }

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

        private void OnColumnsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotifying) oldNotifying.CollectionChanged -= OnColumnsSourceItemsChanged;
            if (newSource is INotifyCollectionChanged newNotifying) newNotifying.CollectionChanged += OnColumnsSourceItemsChanged;
            OnColumnsSourceItemsChanged(newSource, null);
        }

        private void OnColumnsSourceItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Columns.CollectionChanged -= OnColumnsChanged;
            Columns.Clear();
            foreach (var item in ColumnsSource ?? Enumerable.Empty<object>())
            {
                var column = item as GridColumn ?? ColumnGeneratorTemplate?.LoadContent() as GridColumn;
                if (column == null) continue;
                if (column != item) column.DataContext = item;
                Columns.Add(column);
            }
            Columns.CollectionChanged += OnColumnsChanged;
            OnColumnsChanged(Columns, null);
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Columns.Clear();
            foreach (var column in Columns.OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex)) base.Columns.Add(column.CreateColumn());
            AutoGenerateColumns = Columns.Count == 0;
        }
    }
}
