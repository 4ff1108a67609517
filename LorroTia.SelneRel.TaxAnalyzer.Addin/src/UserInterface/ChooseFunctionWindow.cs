using System.Windows;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface
{
    /// <summary>Asks for a function and a variant (DataContext: ChooseFunctionViewModel).</summary>
    public class ChooseFunctionWindow : Window
    {
        public ChooseFunctionWindow()
        {
            DialogLayout.Apply(this, "TaxAnalyzer", DialogLayout.List("Functions", "SelectedFunction"), DialogLayout.List("Variants", "SelectedVariant"));
        }
    }
}
