using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for ProtocolOptionsView.xaml
    /// </summary>
    public partial class ProtocolOptionsView : UserControl
    {
        /// <summary>
        /// Bound by ProtocolOptionsPage to its shared ProtocolOptionsViewModel.
        /// </summary>
        public ProtocolOptionsView()
        {
            InitializeComponent();
        }
    }
}
