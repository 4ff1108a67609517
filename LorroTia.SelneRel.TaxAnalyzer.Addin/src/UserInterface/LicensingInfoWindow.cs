using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface
{
    /// <summary>Tells that the opened template is not licensed.</summary>
    public class LicensingInfoWindow : Window
    {
        public LicensingInfoWindow()
        {
            DialogLayout.Apply(this, "TaxAnalyzer", new TextBlock { Text = Properties.Resources.TemplateNotLicensedText, TextWrapping = TextWrapping.Wrap });
        }
    }
}
