using DevExpress.Xpf.Grid;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Interface;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons
{
    /// <summary>
    /// Datatable Generation bzw. Export für /-> Datagrid XAML-Steuerung der Progressionsansicht
    /// </summary>
    internal static class DevExpressGridExport
    {
        /// <summary>
        /// Konvertiert und serialisiert Grid-Inhalt zu Excel kompatiblen Inhalt im format <see cref="DataFormats.CommaSeparatedValue" />
        /// </summary>
        /// <param name="provider">Optional Excel Export Header Text</param>
        /// <param name="grid">Grid dessen inhalt exportiert werden soll</param>
        public static void GenerateDataTableExport(IExcelHeaderProvider provider, GridControl grid)
        {
            // Cells are joined with the current culture's list separator, so the copied text
            // splits into columns in a spreadsheet running under the same regional settings.
            var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            // excel header
            var header = provider;
            StringBuilder sb = new StringBuilder();
            if (header != null)
            {
                var headerText = header.GetExcelExportHeaderText();
                // The header text is appended as-is, with no line break added here, so it runs
                // straight into the column headers unless it ends with its own newline.
                sb.Append(headerText);
            }

            // export visible columns
            var visibleColumns = grid.Columns.Where(col => col.Visible);
            foreach (var col in visibleColumns)
            {
                // add header to clipboard
                sb.Append(col.Header);
                // Every header and cell is followed by a separator, including the last one, so
                // each line ends with a trailing separator.
                sb.Append(separator);
            }

            sb.AppendLine();

            var selectedRowHandles = grid.GetSelectedRowHandles().ToList();
            // With no selected rows, positions 0..n-1 of the items source are used as row handles.
            // Example: three items export handles 0, 1 and 2.
            if (!selectedRowHandles.Any())
            {
                // all rows are exported when none are selected
                if (grid.ItemsSource is IEnumerable itemsSource)
                {
                    int rowindex = 0;
                    foreach (var item in itemsSource)
                    {
                        selectedRowHandles.Add(rowindex);
                        rowindex++;
                    }
                }
            }

            foreach (var rowhandle in selectedRowHandles)
            {
                // export selected or all rows to clipboard
                var visibleRows = grid.Columns.Where(col => col.Visible);
                foreach (var col in visibleRows)
                {
                    // The display text is exported, so masks and formatting shown in the grid
                    // carry over into the CSV.
                    sb.Append(grid.GetCellDisplayText(rowhandle, col));
                    sb.Append(separator);
                }
                sb.AppendLine();
            }

            // Export CSV Clipboard
            var content = sb.ToString();
            var dataObject = new DataObject();
            // The text is encoded with the system ANSI code page, which is what a spreadsheet
            // program reading CSV from the clipboard is likely to expect.
            using (MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(content)))
            {
                dataObject.SetData(DataFormats.CommaSeparatedValue, stream);
                // Passing true keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject(dataObject, true);
            }
        }
    }
}
