using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views
{
    /// <summary>
    ///  This user control is created when "House and life"  page in options is selected.
    /// </summary>
    public partial class HouseAndLiveOptionsView : UserControl
    {
        /// <summary>
        /// Its DataContext is set by HouseAndLiveOptionsPage.
        /// </summary>
        public HouseAndLiveOptionsView()
        {
            InitializeComponent();
        }
    }
}
