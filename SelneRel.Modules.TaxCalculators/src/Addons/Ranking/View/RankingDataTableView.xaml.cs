/*
 * Code-behind for a DevExpress grid view that sends both the grid's clipboard copy and an Excel
 * button click to one export routine. That routine gets its column headers from the data context,
 * cast to IExcelHeaderProvider.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View
{
    using System.Windows;
    using System.Windows.Controls;

    using DevExpress.Xpf.Grid;

    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Interface;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;

    /// <summary>
    /// Interaction logic for RankingDataTableView.xaml
    /// </summary>
    public partial class RankingDataTableView : UserControl
    {
        public RankingDataTableView()
        {
            this.InitializeComponent();
        }

        #region Methods

        private void GenerateRankingDataTableExport()
        {
            DevExpressGridExport.GenerateDataTableExport(this.DataContext as IExcelHeaderProvider, this.grid);
        }

        private void OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            this.GenerateRankingDataTableExport();
            // Marking the event handled stops the grid's own copy, so only the export runs.
            e.Handled = true;
        }

        private void OnExportToExcelClick(object sender, RoutedEventArgs e)
        {
            this.GenerateRankingDataTableExport();
        }

        #endregion
    }
}
