/*
 * Gives SideBarViewModel items the "SideBarTemplate" data template from a XAML resource dictionary
 * and returns null for every other item.
 */
using LorroTia.SelneRel.ViewModel.SideBar;
using Five.Services.Knowledge.Core.Model;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.SideBar
{
    public class SideBarDataTemplateSelector : DataTemplateSelector
    {
        private const string DATA_TEMPLATE_SOURCE_PATH = ";component/Views/SideBar/SideBarTemplate.xaml";

        private const string SIDEBAR_TEMPLATE = "SideBarTemplate";

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            if (!(item is SideBarViewModel))
                return null;
            // A new dictionary is loaded from the component path on every call.
            var resourceDictionary = new System.Windows.ResourceDictionary() { Source = new System.Uri(DATA_TEMPLATE_SOURCE_PATH, System.UriKind.RelativeOrAbsolute) };

            // The as-cast yields null if the key holds something other than a DataTemplate.
            return resourceDictionary[SIDEBAR_TEMPLATE] as System.Windows.DataTemplate;
        }
    }
}
