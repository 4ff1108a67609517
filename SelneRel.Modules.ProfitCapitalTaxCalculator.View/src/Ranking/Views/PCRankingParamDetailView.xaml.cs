/*
 * Code-behind for a WPF user control. Its constructor only calls InitializeComponent to load the
 * content declared in its XAML.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.Views
{
    /// <summary>
    /// Interaction logic for PCRankingParamDetailView.xaml
    /// </summary>
    public partial class PCRankingParamDetailView : UserControl
    {
        public PCRankingParamDetailView()
        {
            InitializeComponent();
        }
    }
}
