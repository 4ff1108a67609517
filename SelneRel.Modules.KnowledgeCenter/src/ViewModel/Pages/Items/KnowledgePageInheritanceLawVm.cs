/*
 * Loads inheritance-law content for a categorized links page. Documents and plain links are
 * fetched from the shared knowledge service using the parent's ordered languages, converted to
 * LinkVm items and returned as one list, which the base classes then filter and group by category.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Five.Services.Knowledge.Core.Model.V1.Document;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using Five.Services.Knowledge.Core.Model.V1.Link;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    public class KnowledgePageInheritanceLawVm : KnowledgePageCategorizedLinksVm<LinkVm>
    {
        public KnowledgePageInheritanceLawVm(KnowledgeViewModel parent)
            : base(parent)
        {
        }

        public override string Title => Properties.Resources.KnowledgeNavigationItemTitleInheritanceLaw;

        public override string Description => Properties.Resources.KnowledgeNavigationItemDescriptionInheritanceLaw;

        public override string FilterPlaceHolderText => Properties.Resources.PlaceHolderFilterInheritanceLaw;

        protected override async Task<IList<LinkVm>> LoadLinksAsync()
        {
            List<LinkVm> items = new List<LinkVm>();

            var languages = Parent.LanguageVms.GetOrderedLanguages();

            // Documents are awaited before links, so document entries come first in the returned
            // list. An exception from either call propagates to RefreshPage, which logs it and
            // shows an error message.
            IList<DocumentSearchResponseItem> docs = await Service.KnowledgeService.Instance.GetDocumentLinksAsync(null, false, DocumentType.InheritanceLaw, null, languages);

            items.AddItemsAsDocumentLinkVms(docs);

            var allLinks = await Service.KnowledgeService.Instance.GetLinksAsync(null, false, LinkType.InheritanceLaw, languages);
            items.AddItemsAsLinkVms(allLinks);

            return items;
        }
    }
}
