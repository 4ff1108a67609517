using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.Views
{
    /// <summary>
    /// Zeigt das Ranking für die Steuerentlastung
    /// </summary>
    public partial class IARankingToolTip : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IARankingToolTip"/> class.
        /// </summary>
        public IARankingToolTip()
        {
            // Loads the XAML layout of the tooltip; content comes from its DataContext.
            InitializeComponent();
        }
    }
}
