/*
 * Code-behind for the calculator's view. It only loads the XAML layout, and the module's GetView
 * supplies its DataContext.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Views
{
    /// <summary>
    /// Interaction logic for OasiSelfEmployedView.xaml
    /// </summary>
    public partial class OasiSelfEmployedView : UserControl
    {
        public OasiSelfEmployedView()
        {
            InitializeComponent();
        }
    }
}
