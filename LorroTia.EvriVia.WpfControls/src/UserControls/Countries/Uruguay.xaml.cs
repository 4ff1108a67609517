using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries;

/// <summary>
///     Interaction logic for Uruguay.xaml
/// </summary>
public partial class Uruguay : UserControl
{
    public Uruguay()
    {
        // InitializeComponent loads the XAML flag artwork; without it the control stays empty.
        InitializeComponent();
    }
}
