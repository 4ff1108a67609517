/*
 * Picks an item template by the item's type from two templates assigned in XAML, checking
 * VideoItemViewModel before CategoryItemViewModel and returning null for other types.
 */
using LorroTia.SelneRel.ViewModel.SideBar;
using Five.Services.Knowledge.Core.Model;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.SideBar
{
    public class SideBarItemDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is VideoItemViewModel)
                return VideoDataTemplate;
            if (item is CategoryItemViewModel)
                return CategoryDataTemplate;
            return null; 
        }

        /// <summary>
        /// Left null unless set from XAML, in which case video items get no template.
        /// </summary>
        public DataTemplate VideoDataTemplate { get; set; }

        public DataTemplate CategoryDataTemplate { get; set; }
    }
}
