/*
 * Code-behind for the tax calculator view, which gives each new view instance its own fresh
 * TaxCalculatorViewModel as DataContext.
 */
using System.Windows;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator
{
    /// <summary>
    /// Interaction logic for TaxCalculatorView.xaml
    /// </summary>
    public partial class TaxCalculatorView
    {
        public TaxCalculatorView()
        {
            InitializeComponent();

            DataContext = new TaxCalculatorViewModel();
        }
    }
}
