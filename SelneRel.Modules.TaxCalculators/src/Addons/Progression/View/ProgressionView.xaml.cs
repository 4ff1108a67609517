/*
 * Code-behind for a grid view that sends both the export button's click and the grid's
 * copy-to-clipboard event to one export routine. That routine passes the view's DataContext, cast
 * to IExcelHeaderProvider, together with the grid control.
 */
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Interface;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.View
{
    /// <summary>
    /// Interaction logic for ProgressionView.xaml
    /// </summary>
    public partial class ProgressionView : UserControl
    {
        public ProgressionView()
        {
            InitializeComponent();
        }

        private void GenerateRankingDataTableExport()
        {
            // The "as" cast gives null instead of throwing when the DataContext does not implement
            // IExcelHeaderProvider.
            DevExpressGridExport.GenerateDataTableExport(DataContext as IExcelHeaderProvider, grid);
        }

        private void OnExportToExcelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            GenerateRankingDataTableExport();
        }

        private void OnCopyingToClipboard(object sender, DevExpress.Xpf.Grid.CopyingToClipboardEventArgs e)
        {
            GenerateRankingDataTableExport();
            // Marking the event handled stops the grid's own clipboard copy, so a copy only runs
            // the export.
            e.Handled = true;
        }
    }
}
