/*
 * Code-behind for a WPF tooltip user control. Its constructor only calls InitializeComponent to
 * load the content declared in its XAML.
 */
using System.Windows.Controls;
using System.Windows;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
    /// <summary>
    /// Interaction logic for PCMapToolTip.xaml
    /// </summary>
    public partial class PCMapToolTip : UserControl
    {
        public PCMapToolTip()
        {
            InitializeComponent();
        }
    }
}
