/*
 * Code-behind for a user control that only loads its XAML content and adds no logic.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.CantonFlagChangeLog
{
    /// <summary>
    /// Interaction logic for CantonFlagChangeLogView.xaml
    /// </summary>
    public partial class CantonFlagChangeLogView : UserControl
    {
        public CantonFlagChangeLogView()
        {
            InitializeComponent();
        }
    }
}
