/*
 * Hosts the calculator screen, binding every XAML control to the view model it is given.
 */
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.InterestRateCalculator.View.ViewModel;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View {
    /// <summary>
    /// Interaction logic for InterestRateCalculatorView.xaml
    /// </summary>
    public partial class InterestRateCalculatorView : UserControl {
        public InterestRateCalculatorView(InterestRateCalculatorViewModel vm) {
            // The module passes its own view model, so its reports read the values edited here.
            DataContext = vm;
            InitializeComponent();
        }
    }
}
