/*
 * Shows the legacy message view, setting its DataContext to the given view model before the XAML
 * loads.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface
{
    /// <summary>
    /// Interaction logic for LegacyMessageView.xaml
    /// </summary>
    public partial class LegacyMessageView : UserControl
    {
        public LegacyMessageView(ViewModels.LegacyMessageViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
