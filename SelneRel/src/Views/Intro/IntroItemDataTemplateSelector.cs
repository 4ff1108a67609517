/*
 * Picks one of two settable templates for an intro list item by checking the item's view model
 * type: image item or settings item.
 */
using LorroTia.SelneRel.ViewModel.Intro;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Intro
{
    /// <summary>
    /// Selects the data template depending on the type of the intro item.
    /// </summary>
    public class IntroItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate IntroImageItemDataTemplate { get; set; }
        public DataTemplate IntroSettingsItemDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IntroImageItemViewModel)
                return IntroImageItemDataTemplate;

            if (item is IntroSettingsItemViewModel)
                return IntroSettingsItemDataTemplate;

            // Any other item, including null, gets no template, so WPF falls back to its default
            // presentation.
            return null;
        }
    }
}
