using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries;

/// <summary>
///     Interaction logic for Uzbekistan.xaml
/// </summary>
public partial class Uzbekistan : UserControl
{
    public Uzbekistan()
    {
        // InitializeComponent loads the XAML flag artwork; without it the control stays empty.
        InitializeComponent();
    }
}
