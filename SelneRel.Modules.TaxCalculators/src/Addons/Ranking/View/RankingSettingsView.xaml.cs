/*
 * Code-behind for the settings view; its only work is loading the XAML-defined layout through
 * InitializeComponent.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RankingSettingsView.xaml
    /// </summary>
    public partial class RankingSettingsView : UserControl
    {
        public RankingSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
