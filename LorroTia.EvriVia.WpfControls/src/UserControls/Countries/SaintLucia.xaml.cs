using System.Windows.Controls;
namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
    /// <summary>
    /// Interaction logic for SaintLucia.xaml
    /// </summary>
    public partial class SaintLucia : UserControl
    {
        /// <summary>
        /// The public parameterless constructor lets markup place this control in any window.
        /// </summary>
        public SaintLucia()
        {
            InitializeComponent();
        }
    }
}
