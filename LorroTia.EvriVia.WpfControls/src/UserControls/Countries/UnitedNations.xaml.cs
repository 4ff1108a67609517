using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries;

/// <summary>
///     Interaction logic for UnitedNations.xaml
/// </summary>
public partial class UnitedNations : UserControl
{
    public UnitedNations()
    {
        // InitializeComponent loads the XAML flag artwork; without it the control stays empty.
        InitializeComponent();
    }
}
