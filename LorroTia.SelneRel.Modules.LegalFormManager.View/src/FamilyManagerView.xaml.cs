using System.Windows.Controls;
using LorroTia.SelneRel.Modules.ToolTips;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View {
	/// <summary>
	///     Interaction logic for FamilyManagerView.xaml
	/// </summary>
	public partial class FamilyManagerView {
		/// <summary>
		/// Builds the visual tree declared in the XAML; the view takes its data only through its
		/// data context.
		/// </summary>
		public FamilyManagerView() {
			this.InitializeComponent();
		}
	}
}
