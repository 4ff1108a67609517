/*
 * Code-behind of the main provision analysis view; it creates the container view model for the
 * light or full version and scrolls its scroll viewer by the mouse wheel delta.
 */
using System.Windows.Controls;
using System.Windows.Input;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface
{
    /// <summary>
    /// Interaction logic for MainViewProvisionAnalysis.xaml
    /// </summary>
    public partial class MainViewProvisionAnalysis
    {
        public MainViewProvisionAnalysis(bool isLightVersion)
        {
            DataContext = new MainContainerViewModel(isLightVersion);
            InitializeComponent();
        }

        private void UIElement_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // A positive Delta (wheel turned up) lowers the offset, for example from 300 to 180
            // with a Delta of 120. Marking the event handled keeps it from reaching parent
            // elements.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
