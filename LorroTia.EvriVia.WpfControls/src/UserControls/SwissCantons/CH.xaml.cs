using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
    /// <summary>
    /// Interaction logic for CH.xaml
    /// </summary>
    public partial class CH : UserControl
    {
        /// <summary>
        /// InitializeComponent loads this control's XAML markup; the constructor adds no other
        /// setup in code.
        /// </summary>
        public CH()
        {
            this.InitializeComponent();
        }
    }
}
