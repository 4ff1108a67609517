/*
 * Code-behind for the protocol quick options view; it only loads XAML, and the protocol options
 * page sets its data.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for ProtocolQuickOptionsView.xaml
    /// </summary>
    public partial class ProtocolQuickOptionsView : UserControl
    {
        public ProtocolQuickOptionsView()
        {
            InitializeComponent();
        }
    }
}
