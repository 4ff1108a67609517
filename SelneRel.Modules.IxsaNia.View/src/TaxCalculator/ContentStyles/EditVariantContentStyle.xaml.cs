using System.Windows;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ContentStyles
{
  /// <summary>
  /// Contains all XAML styles for the <see cref="EditVariantContentStyle"/>
  /// </summary>
  public partial class EditVariantContentStyle : ResourceDictionary
  {
  }
}
