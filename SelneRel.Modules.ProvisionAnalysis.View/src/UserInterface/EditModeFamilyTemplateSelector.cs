/*
 * Picks the WPF data template for family edit items: a FamilyEditViewModel gets the EditModeFamily
 * template from a component XAML dictionary, and any other item gets null. The dictionary is
 * loaded anew on each call.
 */
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.FamilyEdit;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface
{
    internal class EditModeFamilyTemplateSelector : DataTemplateSelector
    {
        private const string DATA_TEMPLATE_SOURCE_PATH =
            "/SelneRel.Modules.ProvisionAnalysis.View;component/UserInterface/EditModeFamilyDataTemplate.xaml";

        private const string FAMILY_DATA_TEMPLATE = "EditModeFamily";

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            var dictionary = new System.Windows.ResourceDictionary {Source = new System.Uri(DATA_TEMPLATE_SOURCE_PATH, System.UriKind.RelativeOrAbsolute)};

            System.Windows.DataTemplate template = null;

            if (item is FamilyEditViewModel)
                template = dictionary[FAMILY_DATA_TEMPLATE] as System.Windows.DataTemplate;

            return template;
        }
    }
}
