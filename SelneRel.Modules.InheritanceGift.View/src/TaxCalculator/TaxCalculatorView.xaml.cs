/*
 * Code-behind for the tax calculator control, giving each instance its own new
 * TaxCalculatorViewModel as data context once the XAML has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.ViewModel;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator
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
