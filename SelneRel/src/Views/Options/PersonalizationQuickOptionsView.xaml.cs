/*
 * Code-behind for the personalization quick options view; it only loads its XAML and shares the
 * full view's data.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for PersonalizationQuickOptionsView.xaml
    /// </summary>
    public partial class PersonalizationQuickOptionsView : UserControl
    {
        public PersonalizationQuickOptionsView()
        {
            InitializeComponent();
        }
    }
}
