/*
 * Picks the DataTemplate for a knowledge page view model by testing its runtime type against nine
 * page types. The matching template is returned from one of the properties, which are assigned
 * from outside, typically in XAML. A property that was never set yields null for its page type.
 */
using System.Windows;
using System.Windows.Controls;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items;

namespace SelneRel.Modules.KnowledgeCenter.Views.Pages
{
    public class KnowledgePageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The tests run in order and the first match returns. A view model that derives from an
        /// earlier-tested type therefore gets that earlier template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is KnowledgePageHtmlVm)
            {
                return KnowledgePageHtmlTemplate;
            }
            if (item is KnowledgePageTaxesVm)
            {
                return KnowledgePageTaxesTemplate;
            }
            if (item is KnowledgePageInstructionsVm)
            {
                return KnowledgePageInstructionsTemplate;
            }
            if (item is KnowledgePageLawLinksVm)
            {
                return KnowledgePageLawLinkDataTemplate;
            }
            if (item is KnowledgePageLeafletVm)
            {
                return KnowledgePageLeafletDataTemplate;
            }
            if (item is KnowledgePageTaxCoefficientVm)
            {
                return KnowledgePageTaxCoefficientTemplate;
            }
            if (item is KnowledgePageInheritanceLawVm)
            {
                return KnowledgePageInheritanceLawTemplate;
            }
            // The federal instructions page uses the instruction-link template, not the template
            // used for KnowledgePageInstructionsVm.
            if (item is KnowledgePageInstructionsFederalVm)
            {
                return KnowledgePageInstructionLinkTemplate;
            }
            if (item is KnowledgePageProvisionLinksVm)
            {
                return KnowledgePageProvisionLinksTemplate;
            }
            // Items of none of the nine types, including null, get no template from this selector.
            return null;
        }

        public DataTemplate KnowledgePageHtmlTemplate { get; set; }

        public DataTemplate KnowledgePageTaxesTemplate { get; set; }

        public DataTemplate KnowledgePageInstructionsTemplate { get; set; }

        public DataTemplate KnowledgePageLeafletDataTemplate { get; set; }

        public DataTemplate KnowledgePageLawLinkDataTemplate { get; set; }

        public DataTemplate KnowledgePageTaxCoefficientTemplate { get; set; }

        public DataTemplate KnowledgePageInstructionLinkTemplate { get; set; }

        public DataTemplate KnowledgePageInheritanceLawTemplate { get; set; }

        public DataTemplate KnowledgePageProvisionLinksTemplate { get; set; }
    }
}
