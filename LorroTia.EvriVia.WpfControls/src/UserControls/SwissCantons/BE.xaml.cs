using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
    /// <summary>
    /// Interaction logic for BE.xaml
    /// </summary>
    public partial class BE : UserControl
    {
        /// <summary>
        /// InitializeComponent loads this control's XAML markup; the constructor adds no other
        /// setup in code.
        /// </summary>
        public BE()
        {
            this.InitializeComponent();
        }
    }
}
