/*
 * Code-behind for a WPF user control whose content comes entirely from its XAML markup.
 */
using System.Windows.Controls;
namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
    /// <summary>
    /// Interaction logic for SaintKittsAndNevis.xaml
    /// </summary>
    public partial class SaintKittsAndNevis : UserControl
    {
        public SaintKittsAndNevis()
        {
            InitializeComponent();
        }
    }
}
