using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for GeneralOptionsView.xaml
    /// </summary>
    public partial class GeneralOptionsView : UserControl
    {
        /// <summary>
        /// Code-behind only; the DataContext is set by GerneralOptionsPage.
        /// </summary>
        public GeneralOptionsView()
        {
            InitializeComponent();
        }
    }
}
