/*
 * Code-behind for the quick options panel; its DataContext is assigned by GerneralOptionsPage.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for GeneralQuickOptionsView.xaml
    /// </summary>
    public partial class GeneralQuickOptionsView : UserControl
    {
        public GeneralQuickOptionsView()
        {
            InitializeComponent();
        }
    }
}
