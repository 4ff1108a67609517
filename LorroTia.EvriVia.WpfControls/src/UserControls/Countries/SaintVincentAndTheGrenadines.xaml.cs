/*
 * WPF user control whose content comes only from its XAML.
 */
using System.Windows.Controls;
namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
    /// <summary>
    /// Interaction logic for SaintVincentAndTheGrenadines.xaml
    /// </summary>
    public partial class SaintVincentAndTheGrenadines : UserControl
    {
        public SaintVincentAndTheGrenadines()
        {
            // Without this call, the XAML-defined content is never built.
            InitializeComponent();
        }
    }
}
