/*
 * Code-behind for the ranking parameter detail view; its only work is loading the view's XAML
 * markup.
 */
namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// Interaktionslogik für IGRankingParamDetailView.xaml
    /// </summary>
    public partial class IGRankingParamDetailView
    {
        public IGRankingParamDetailView()
        {
            InitializeComponent();
        }
    }
}
