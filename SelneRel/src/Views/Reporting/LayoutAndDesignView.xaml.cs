/*
 * Code-behind for the reporting layout and design view; the layout comes from its XAML.
 */
using LorroTia.SelneRel.ViewModel.Reporting;
using LorroTia.EvriVia.Utilities;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Reporting
{
    public partial class LayoutAndDesignView : UserControl
    {
        public LayoutAndDesignView()
        {
            InitializeComponent();
        }
    }
}
