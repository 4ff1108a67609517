using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries;

/// <summary>
///     Interaction logic for Vanuatu.xaml
/// </summary>
public partial class Vanuatu : UserControl
{
    public Vanuatu()
    {
        // InitializeComponent loads the XAML flag artwork; without it the control stays empty.
        InitializeComponent();
    }
}
