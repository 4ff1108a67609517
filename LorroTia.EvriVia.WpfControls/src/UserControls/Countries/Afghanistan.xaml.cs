using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
	/// <summary>
	///     Interakční logika pro Afghanistan.xaml
	/// </summary>
	public partial class Afghanistan : UserControl
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="Afghanistan" /> class.
		/// </summary>
		public Afghanistan()
		{
			// Loads the flag from Afghanistan.xaml. This control has no other logic.
			this.InitializeComponent();
		}
	}
}
