/*
 * Wraps a ThirdPillarProduct for display, taking its description text from the localized string
 * that matches the active language.
 */
using System.Linq;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Logic;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Items
{
    public class ProductItemViewModel : ViewModelBase
    {
        public ProductItemViewModel(ThirdPillarProduct product)
        {
            var activeLanguage = ActiveLanguageConfiguration.GetActiveLanguage();
            // Single throws InvalidOperationException when the product has no description for the
            // active language code, or has more than one.
            var localizedString = product.LocalizedDescriptions.LocalizedStrings.Single(a => a.LanguageCode.Equals(activeLanguage.LanguageCode));
            this.Description = localizedString.Text;
            this.Product = product;
        }

        public ThirdPillarProduct Product { get; private set; }

        public string Description { get; private set; }
    }
}
