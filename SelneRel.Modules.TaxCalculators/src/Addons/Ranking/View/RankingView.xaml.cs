/*
 * Code-behind for the top-level ranking view; it holds no logic beyond loading its XAML layout
 * through InitializeComponent.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View
{
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for RankingView.xaml
    /// </summary>
    public partial class RankingView : UserControl
    {
        #region Constructors and Destructors

        public RankingView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
