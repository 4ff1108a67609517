using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator
{
  /// <summary>
  /// View that shows the UI for editing person data
  /// </summary>
  public partial class EditPersonView : UserControl
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="EditPersonView"/> class.
    /// </summary>
    public EditPersonView()
    {
      // Loads the XAML-defined content; it must run before any named element is used.
      InitializeComponent();
    }

    #endregion
  }
}
