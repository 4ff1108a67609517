using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views
{
    /// <summary>
    /// This user control is created when we press 'Bank and insurance' page in options.
    /// </summary>
    public partial class BankAndInsuranceOptionsView : UserControl
    {
        /// <summary>
        /// Its DataContext is set by BankAndInsuranceOptionsPage.
        /// </summary>
        public BankAndInsuranceOptionsView()
        {
            InitializeComponent();
        }
    }
}
