/*
 * Static helpers that empty a Grid and make one Grid's rows or columns match another Grid's
 * measured sizes. Both sync methods pair definitions by index and require the two grids to have
 * the same count.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.WpfControls.Exceptions;
using LorroTia.EvriVia.WpfControls.Properties;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic
{
    internal static class TaxGridHelper
    {
        internal static void ClearGridData(Grid grid)
        {
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            grid.RowDefinitions.Clear();
        }

        internal static void SynchronizeRowHeights(Grid sourceGrid, Grid gridToSync)
        {
            // A count mismatch throws InvalidTaxGridStateException with a current-culture message
            // that includes both counts, and it does so before any row is changed.
            if (sourceGrid.RowDefinitions.Count != gridToSync.RowDefinitions.Count)
            {
                throw new InvalidTaxGridStateException(String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextRowCountInvalid, sourceGrid.RowDefinitions.Count, gridToSync.RowDefinitions.Count));
            }

            for (int index = 0; index < sourceGrid.RowDefinitions.Count; index++)
            {
                var sourceRowDefinition = sourceGrid.RowDefinitions[index];
                var syncRowDefinition = gridToSync.RowDefinitions[index];
                // Only differences above 0.01 pixels are written, which avoids assigning a new
                // Height, and the layout pass that assignment triggers, for rounding noise. For
                // example, 24.004 against 24.0 is left alone.
                if (Math.Abs(syncRowDefinition.ActualHeight - sourceRowDefinition.ActualHeight) > 0.01)
                {
                    // The target row gets the source's measured height as a fixed pixel length,
                    // which replaces any star or Auto sizing it had.
                    syncRowDefinition.Height = new GridLength(sourceRowDefinition.ActualHeight);
                }

                if (Math.Abs(syncRowDefinition.MaxHeight - sourceRowDefinition.MaxHeight) > 0.01)
                {
                    syncRowDefinition.MaxHeight = sourceRowDefinition.MaxHeight;
                }
            }
        }

        internal static void SynchronizeColumnWidths(Grid sourceGrid, Grid gridToSync)
        {
            if (sourceGrid.ColumnDefinitions.Count != gridToSync.ColumnDefinitions.Count)
            {
                throw new InvalidTaxGridStateException(String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextColumnCountInvalid, sourceGrid.ColumnDefinitions.Count, gridToSync.ColumnDefinitions.Count));
            }

            for (int index = 0; index < sourceGrid.ColumnDefinitions.Count; index++)
            {
                var sourceColumnDefinition = sourceGrid.ColumnDefinitions[index];
                var syncColumnDefinition = gridToSync.ColumnDefinitions[index];
                // Columns follow the same index-by-index rule as rows: measured widths become
                // fixed pixel widths, and MaxWidth is copied when it differs by more than 0.01.
                if (Math.Abs(syncColumnDefinition.ActualWidth - sourceColumnDefinition.ActualWidth) > 0.01)
                {
                    syncColumnDefinition.Width = new GridLength(sourceColumnDefinition.ActualWidth);
                }

                if (Math.Abs(syncColumnDefinition.MaxWidth - sourceColumnDefinition.MaxWidth) > 0.01)
                {
                    syncColumnDefinition.MaxWidth = sourceColumnDefinition.MaxWidth;
                }
            }
        }
    }
}
