/*
 * Code-behind that builds the control from its XAML and then gives each new instance its own fresh
 * TaxCalculatorViewModel as data context.
 */
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator
{
	/// <summary>
	/// Interaction logic for TaxCalculatorView.xaml
	/// </summary>
	public partial class TaxCalculatorView : UserControl
	{
		public TaxCalculatorView()
		{
			InitializeComponent();

			DataContext = new TaxCalculatorViewModel();
		}
	}
}
