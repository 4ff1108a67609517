/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.EditMode.Lob
{
	public partial class InvestmentView : UserControl
	{
		public InvestmentView()
		{
			InitializeComponent();
		}
	}
}
