/*
 * Code-behind for the plot view; its only work is loading the XAML layout through
 * InitializeComponent.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RankingPlotView.xaml
    /// </summary>
    public partial class RankingPlotView : UserControl
    {
        public RankingPlotView()
        {
            this.InitializeComponent();
        }
    }
}
