/*
 * Code-behind for a user control that loads its XAML layout and gives itself a new
 * TaxCalculatorViewModel as data context.
 */
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator
{
  /// <summary>
  /// Interaction logic for TaxCalculatorView.xaml
  /// </summary>
  public partial class TaxCalculatorView : UserControl
  {
    public TaxCalculatorView()
    {
      InitializeComponent();
      // Every construction creates its own view model, so a recreated view does not share
      // view-model state with an earlier one.
      this.DataContext = new TaxCalculatorViewModel();
    }
  }
}
