using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
	/// <summary>
	/// Interaction logic for AI.xaml
	/// </summary>
	public partial class AI : UserControl
	{
		/// <summary>
		/// The visuals live in the markup, and the constructor only loads them.
		/// </summary>
		public AI()
		{
			InitializeComponent();
		}
	}
}
