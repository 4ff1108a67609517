/*
 * Code-behind for a WPF user control that only loads its XAML markup. Its DataContext is assigned
 * by the code that creates it.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.Views
{
    /// <summary>
    /// Interaction logic for ProvisionOptionsView.xaml
    /// </summary>
    public partial class ProvisionOptionsView : UserControl
    {
        public ProvisionOptionsView()
        {
            InitializeComponent();
        }
    }
}
