using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
    /// <summary>
    /// Interaction logic for FR.xaml
    /// </summary>
    public partial class FR : UserControl
    {
        /// <summary>
        /// InitializeComponent loads this control's XAML markup; the constructor adds no other
        /// setup in code.
        /// </summary>
        public FR()
        {
            this.InitializeComponent();
        }
    }
}
