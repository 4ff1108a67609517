/*
 * Code-behind for the default values options view; construction only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    public partial class DefaultOptionsValuesPageView : UserControl
    {
        public DefaultOptionsValuesPageView()
        {
            InitializeComponent();
        }
    }
}
