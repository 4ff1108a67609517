/*
 * Code-behind for a WPF user control; its only work is loading the XAML layout through
 * InitializeComponent when the control is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View
{
    /// <summary>
    /// Interaction logic for LegalBodyManagerView.xaml
    /// </summary>
    public partial class LegalBodyManagerView : UserControl
    {
        public LegalBodyManagerView()
        {
            InitializeComponent();
        }
    }
}
