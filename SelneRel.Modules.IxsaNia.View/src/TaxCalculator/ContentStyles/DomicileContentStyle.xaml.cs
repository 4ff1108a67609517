using System.Windows;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ContentStyles
{
  public partial class DomicileContentStyle : ResourceDictionary
  {
  }
}
