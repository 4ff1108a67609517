/*
 * Chooses the data template for overlay event items by view-model type, returning one of the two
 * templates set from XAML, or null for anything else.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ContentStyles.View.Overlay
{
    public class EventItemDataTemplateSelector : DataTemplateSelector
    {

        public DataTemplate EventCategoryItemDataTemplate { get; set; }
        public DataTemplate EventItemDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The order matters: an item that is an EventItemViewModel gets EventItemDataTemplate
            // even if it also passes the base-type test, and null or other items return null.
            if (item is EventItemViewModel) { return EventItemDataTemplate; }
            if (item is EventItemBaseViewModel) { return EventCategoryItemDataTemplate; }

            return null;
        }

    }
}
