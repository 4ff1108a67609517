/*
 * Provides the federal taxes knowledge page, whose links come from two asynchronous knowledge
 * service queries: tax education documents and links of the taxes type, neither limited to a
 * canton nor to federal content. Both queries use the parent's languages as ordered by
 * LanguageExtension.
 */
using System.Collections.Generic;
using SelneRel.Modules.KnowledgeCenter.Properties;
using SelneRel.Modules.KnowledgeCenter.Service;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;
using System.Threading.Tasks;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using Five.Services.Knowledge.Core.Model.V1;
using Five.Services.Knowledge.Core.Model.V1.Enums;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    public class KnowledgePageTaxesVm : KnowledgePageCategorizedLinksVm<LinkVm>
    {
        public override string Title => Resources.KnowledgeNavigationItemTitleFederalTaxes;
        public override string Description => Resources.KnowledgeNavigationItemDescriptionFederalTaxes;
        public override string FilterPlaceHolderText => Resources.PlaceHolderFilterTaxes;

        public KnowledgePageTaxesVm(KnowledgeViewModel parent) : base(parent)
        {
            Initialize();
        }

        protected override async Task<IList<LinkVm>> LoadLinksAsync()
        {
            List<LinkVm> items = new List<LinkVm>();

            // Computed once and shared by both queries, so documents and links follow the same
            // language order.
            var languages = LanguageExtension.GetOrderedLanguages(Parent.LanguageVms);

            // The two service calls run one after the other; the links query starts only after the
            // documents query completes.
            var documents = await KnowledgeService.Instance.GetDocumentLinksAsync(
                canton: null,
                filterForFederalOnly: false,
                documentType: DocumentType.TaxEducationMaterial,
                taxKinds: null,
                orderedContentLanguages: languages);

            // Documents are converted first, so they come before the plain links in the returned
            // list.
            items.AddItemsAsDocumentLinkVms(documents);

            var links = await KnowledgeService.Instance.GetLinksAsync(
                canton: null,
                filterForFederalOnly: false,
                linkType: LinkType.KnowledgeTaxes,
                orderedContentLanguages: languages);

            items.AddItemsAsLinkVms(links);

            return items;
        }
    }
}
