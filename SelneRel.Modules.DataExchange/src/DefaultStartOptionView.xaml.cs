using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    /// <summary>
    /// The default values in the quick settings; DataContext is set by the page.
    /// </summary>
    public partial class DefaultStartOptionView : UserControl
    {
        public DefaultStartOptionView()
        {
            InitializeComponent();
        }
    }
}
