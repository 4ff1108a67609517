using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.SwissCantons
{
	/// <summary>
	/// Interaction logic for AG.xaml
	/// </summary>
	public partial class AG : UserControl
	{
		/// <summary>
		/// The visuals live in the markup, and the constructor only loads them.
		/// </summary>
		public AG()
		{
			InitializeComponent();
		}
	}
}
