using System.Windows.Controls;
namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
    /// <summary>
    /// Interaction logic for Samoa.xaml
    /// </summary>
    public partial class Samoa : UserControl
    {
        public Samoa()
        {
            // Named parts of the markup stay null until InitializeComponent has run.
            InitializeComponent();
        }
    }
}
