/*
 * Code-behind for the parameter view; its only work is loading the XAML layout through
 * InitializeComponent.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RankingParamView.xaml
    /// </summary>
    public partial class RankingParamView : UserControl
    {
        public RankingParamView()
        {
            this.InitializeComponent();
        }
    }
}
