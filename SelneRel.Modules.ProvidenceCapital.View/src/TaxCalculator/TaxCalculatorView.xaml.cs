using System.Windows.Controls;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator
{
    /// <summary>
    /// Interaction logic for TaxCalculatorView.xaml
    /// </summary>
    public partial class TaxCalculatorView : UserControl
    {
        public TaxCalculatorView()
        {
            InitializeComponent();
            // Each new view gets its own view model, so a recreated view starts from the repository's state.
            DataContext = new TaxCalculatorViewModel();
        }
    }
}
