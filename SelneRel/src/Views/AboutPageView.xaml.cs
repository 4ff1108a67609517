/*
 * Code-behind for the about page; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views
{
    public partial class AboutPageView : UserControl
    {
        public AboutPageView()
        {
            InitializeComponent();
        }
    }
}
