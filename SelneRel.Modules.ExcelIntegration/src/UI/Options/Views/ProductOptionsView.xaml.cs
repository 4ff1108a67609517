/*
 * Code-behind for the product options view control; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views
{
	/// <summary>
	/// Interaction logic for ProductOptionsView.xaml
	/// </summary>
	public partial class ProductOptionsView : UserControl
	{
		public ProductOptionsView()
		{
			this.InitializeComponent();
		}
	}
}
