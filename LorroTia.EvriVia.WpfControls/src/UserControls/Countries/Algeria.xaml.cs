using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
	/// <summary>
	///     Interakční logika pro Algeria.xaml
	/// </summary>
	public partial class Algeria : UserControl
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="Algeria" /> class.
		/// </summary>
		public Algeria()
		{
			// Loads the flag from Algeria.xaml. This control has no other logic.
			this.InitializeComponent();
		}
	}
}
