using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
	/// <summary>
	///     Interakční logika pro Abkhazia.xaml
	/// </summary>
	public partial class Abkhazia : UserControl
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="Abkhazia" /> class.
		/// </summary>
		public Abkhazia()
		{
			// Loads the flag from Abkhazia.xaml. This control has no other logic.
			this.InitializeComponent();
		}
	}
}
