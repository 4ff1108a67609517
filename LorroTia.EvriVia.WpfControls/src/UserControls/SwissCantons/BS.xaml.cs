using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
    /// <summary>
    /// Interaction logic for BS.xaml
    /// </summary>
    public partial class BS : UserControl
    {
        /// <summary>
        /// InitializeComponent loads this control's XAML markup; the constructor adds no other
        /// setup in code.
        /// </summary>
        public BS()
        {
            this.InitializeComponent();
        }
    }
}
