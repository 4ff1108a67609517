using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
    /// <summary>
    /// Interaction logic for VaticanCity.xaml
    /// </summary>
    public partial class VaticanCity : UserControl
    {
        public VaticanCity()
        {
            // Loads the paired XAML that holds the flag drawing; without it the control renders
            // empty.
            InitializeComponent();
        }
    }
}
