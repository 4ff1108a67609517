using System.Windows;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ContentStyles
{
  /// <summary>
  /// Contains all XAML styles for the <see cref="TaxPayerContentStyle"/>
  /// </summary>
  public partial class TaxPayerContentStyle : ResourceDictionary
  {
  }
}
