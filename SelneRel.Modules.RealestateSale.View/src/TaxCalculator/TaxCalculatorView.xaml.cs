namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator
{
    using System.Windows.Controls;

    using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel;

    /// <summary>
    /// Interaction logic for TaxCalculatorView.xaml
    /// </summary>
    public partial class TaxCalculatorView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaxCalculatorView"/> class.
        /// </summary>
        public TaxCalculatorView()
        {
            InitializeComponent();
            // Each new view gets its own view model, so a recreated view starts from fresh state.
            this.DataContext = new TaxCalculatorViewModel();
        }
    }
}
