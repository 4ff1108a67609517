using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.Views
{
    /// <summary>
    /// Zeigt das Ranking für die Steuerentlastung
    /// </summary>
    public partial class IAParamDetailView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IAParamDetailView"/> class.
        /// </summary>
        public IAParamDetailView()
        {
            // Loads the XAML layout; bindings come from the DataContext set by the host.
            InitializeComponent();
        }
    }
}
