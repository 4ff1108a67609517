using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
    /// <summary>
    /// Interaction logic for BL.xaml
    /// </summary>
    public partial class BL : UserControl
    {
        /// <summary>
        /// InitializeComponent loads this control's XAML markup; the constructor adds no other
        /// setup in code.
        /// </summary>
        public BL()
        {
            this.InitializeComponent();
        }
    }
}
