/*
 * Picks the DataTemplate for a filter criterion view model by its runtime type, using the two
 * templates set through its properties.
 */
using System.Windows;
using System.Windows.Controls;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter;

namespace SelneRel.Modules.KnowledgeCenter.Views.Filters
{
    public class FilterTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is BooleanFilterCriteriaVm)
            {
                return BooleanFilterCriteriaDataTemplate;
            }
            if (item is IntegerSelectionFilterCriteriaVm)
            {
                return IntegerSelectionFilterCriteriaDataTemplate;
            }

            // Any other item, including null, gets no template from this selector.
            return null;
        }

        public DataTemplate BooleanFilterCriteriaDataTemplate { get; set; }

        public DataTemplate IntegerSelectionFilterCriteriaDataTemplate { get; set; }
    }
}
