/*
 * Code-behind for the full personalization options view, which only loads its XAML; the options
 * page sets its data.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for PersonalizationOptionsView.xaml
    /// </summary>
    public partial class PersonalizationOptionsView : UserControl
    {
        public PersonalizationOptionsView()
        {
            InitializeComponent();
        }
    }
}
