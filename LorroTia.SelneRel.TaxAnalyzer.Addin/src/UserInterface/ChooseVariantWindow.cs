using System.Windows;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface
{
    /// <summary>Asks for one of the workbook's variants (DataContext: ChooseVariantViewModel).</summary>
    public class ChooseVariantWindow : Window
    {
        public ChooseVariantWindow()
        {
            DialogLayout.Apply(this, "TaxAnalyzer", DialogLayout.List("Variants", "SelectedVariant"));
        }
    }
}
