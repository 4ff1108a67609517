using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.OpenFile
{
    /// <summary>
    /// Interaction logic for RecentItemsView.xaml
    /// </summary>
    public partial class RecentItemsView : UserControl
    {
        /// <summary>
        /// Its DataContext is expected to be set by the parent.
        /// </summary>
        public RecentItemsView()
        {
            InitializeComponent();
        }
    }
}
