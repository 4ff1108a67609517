/*
 * Code-behind that gives each new view its own OasiNonGainfulViewModel as DataContext before the
 * XAML components load.
 */
using LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel;
using System.Windows.Controls;


namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.View
{
	/// <summary>
	/// Interaction logic for the OasiNonGainfulView.xaml
	/// </summary>
	public partial class OasiNonGainfulView : UserControl
	{
		public OasiNonGainfulView()
		{
			DataContext = new OasiNonGainfulViewModel();
			InitializeComponent();
		}
	}
}
