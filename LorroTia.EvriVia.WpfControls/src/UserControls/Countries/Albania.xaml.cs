using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
	/// <summary>
	///     Interakční logika pro Albania.xaml
	/// </summary>
	public partial class Albania : UserControl
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="Albania" /> class.
		/// </summary>
		public Albania()
		{
			// Loads the flag from Albania.xaml. This control has no other logic.
			this.InitializeComponent();
		}
	}
}
