using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries;

/// <summary>
///     Interaction logic for Usa.xaml
/// </summary>
public partial class Usa : UserControl
{
    public Usa()
    {
        // InitializeComponent loads the XAML flag artwork; without it the control stays empty.
        InitializeComponent();
    }
}
