using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface
{
    /// <summary>Asks for the key of a further variant of a kind (DataContext: ChooseVariantKeyViewModel).</summary>
    public class ChooseVariantKeyWindow : Window
    {
        public ChooseVariantKeyWindow()
        {
            var key = new TextBox();
            key.SetBinding(TextBox.TextProperty, new Binding("SelectedKey") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            DialogLayout.Apply(this, "TaxAnalyzer", key);
        }
    }
}
