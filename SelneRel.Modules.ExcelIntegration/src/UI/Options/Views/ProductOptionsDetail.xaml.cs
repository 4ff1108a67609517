/*
 * Code-behind for the product options detail control; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views
{
	/// <summary>
	/// Interaction logic for ProductOptionsDetail.xaml
	/// </summary>
	public partial class ProductOptionsDetail : UserControl
	{
		public ProductOptionsDetail()
		{
			this.InitializeComponent();
		}
	}
}
