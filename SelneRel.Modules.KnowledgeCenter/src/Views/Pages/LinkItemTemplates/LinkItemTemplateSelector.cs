/*
 * Picks the DataTemplate for a link item by its runtime type: document links, law links and
 * general links each have their own template property.
 */
using System.Windows;
using System.Windows.Controls;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.Views.Pages.LinkItemTemplates
{
    public class LinkItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DocumentLinkVm)
            {
                return DocumentLinkItemTemplate;
            }

            if (item is LawLinkVm)
            {
                return LawLinkItemTemplate;
            }
            // LinkVm is tested last, so a document or law link that derives from it still gets its
            // own template. Anything else, including null, returns null.
            if (item is LinkVm)
            {
                return LinkItemTemplate;
            }
            return null;
        }

        public DataTemplate LawLinkItemTemplate { get; set; }

        public DataTemplate LinkItemTemplate { get; set; }

        public DataTemplate DocumentLinkItemTemplate { get; set; }
    }
}
