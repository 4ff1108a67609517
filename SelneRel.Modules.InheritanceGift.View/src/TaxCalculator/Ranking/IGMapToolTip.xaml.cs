/*
 * Code-behind for a WPF user control used as a map tooltip; its constructor only loads the content
 * defined in the XAML.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// Interaction logic for IGMapToolTip.xaml
    /// </summary>
    public partial class IGMapToolTip : UserControl
    {
        public IGMapToolTip()
        {
            InitializeComponent();
        }
    }
}
