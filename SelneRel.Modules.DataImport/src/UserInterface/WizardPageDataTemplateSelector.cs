/*
 * Maps each import wizard page view model to its template by type, testing error, structure and
 * user-info pages in that order; null or any other item gets no template.
 */
namespace LorroTia.SelneRel.Modules.DataImport.UserInterface
{
    using System.Windows;
    using System.Windows.Controls;

    using ViewModels;

    public class WizardPageDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ErrorWizardPageTemplate { get; set; }

        public DataTemplate StructureWizardPageTemplate { get; set; }

        public DataTemplate UserInfoWizardPageTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }

            if (item is ErrorWizardPageViewModel)
            {
                return ErrorWizardPageTemplate;
            }

            if (item is StructureWizardPageViewModel)
            {
                return StructureWizardPageTemplate;
            }

            if (item is UserInfoWizardPageViewModel)
            {
                return UserInfoWizardPageTemplate;
            }

            // A new page type needs its own template property and branch here, or this null is
            // returned for it.
            return null;
        }
    }
}
