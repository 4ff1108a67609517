/*
 * Loads federal instruction content for a categorized links page. Documents and then plain links
 * of the Instructions type are fetched with the parent's ordered languages, converted to LinkVm
 * items and returned as one list, which the base pages filter, sort and group by category.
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
    public class KnowledgePageInstructionsFederalVm : KnowledgePageCategorizedLinksVm<LinkVm>
    {
        public KnowledgePageInstructionsFederalVm(KnowledgeViewModel parent)
            : base(parent)
        {
            // Initialize swaps both collections the base constructor just created for new empty
            // ones.
            base.Initialize();
        }

        public override string Title => Properties.Resources.KnowledgeNavigationItemTitleInstructionLinks;

        public override string Description => Properties.Resources.KnowledgeNavigationItemDescriptionInstructionLinks;

        public override string FilterPlaceHolderText => Properties.Resources.PlaceHolderFilterInstrunctionFederal;

        protected override async Task<IList<LinkVm>> LoadLinksAsync()
        {
            List<LinkVm> items = new List<LinkVm>();
            var languages = Parent.LanguageVms.GetOrderedLanguages();

            // Unlike the inheritance-law page, the second argument is true for both the document
            // and the link queries. Documents still come before links in the result.
            IList<DocumentSearchResponseItem> docs = await Service.KnowledgeService.Instance.GetDocumentLinksAsync(null, true, DocumentType.Instructions,
                                                                                                                   null, languages);

            items.AddItemsAsDocumentLinkVms(docs);

            var allLinks = await Service.KnowledgeService.Instance.GetLinksAsync(null, true, LinkType.Instructions, languages);
            items.AddItemsAsLinkVms(allLinks);

            return items;
        }
    }
}
