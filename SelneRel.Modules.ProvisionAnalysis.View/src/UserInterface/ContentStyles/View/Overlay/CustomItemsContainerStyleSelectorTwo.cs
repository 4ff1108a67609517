/*
 * Picks the container style for overlay list items by view-model type, using the two styles set
 * from XAML; any other item gets null, so no style is chosen here.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ContentStyles.View.Overlay
{
    public class CustomItemsContainerStyleSelectorTwo : StyleSelector
    {
        public Style StyleOne { get; set; }
        public Style StyleTwo { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // This test comes first, so an item that passes both type checks gets StyleOne, never
            // StyleTwo.
            if (item is EventItemViewModel) { return StyleOne; }
            if (item is EventItemBaseViewModel) { return StyleTwo; }

            return null;
        }
    }
}
