using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
	/// <summary>
	/// Interaction logic for AR.xaml
	/// </summary>
	public partial class AR : UserControl
	{
		/// <summary>
		/// The visuals live in the markup, and the constructor only loads them.
		/// </summary>
		public AR()
		{
			InitializeComponent();
		}
	}
}
