/*
 * Code-behind for a XAML user control whose constructor only loads the markup.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.EditMode.Lob
{
	public partial class ReturnOfInvestmentView : UserControl
	{
		public ReturnOfInvestmentView()
		{
			InitializeComponent();
		}
	}
}
