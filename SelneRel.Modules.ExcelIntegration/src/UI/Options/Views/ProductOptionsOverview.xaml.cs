/*
 * Code-behind for the product options overview control; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views
{
	/// <summary>
	/// Interaction logic for ProductOptionsOverview.xaml
	/// </summary>
	public partial class ProductOptionsOverview : UserControl
	{
		public ProductOptionsOverview()
		{
			this.InitializeComponent();
		}
	}
}
