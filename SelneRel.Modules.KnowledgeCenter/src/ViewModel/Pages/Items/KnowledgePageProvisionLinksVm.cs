using System.Collections.Generic;
using System.Threading.Tasks;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using Five.Services.Knowledge.Core.Model.V1.Link;
using SelneRel.Modules.KnowledgeCenter.Properties;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// The page of links.
    /// </summary>
    public class KnowledgePageProvisionLinksVm : KnowledgePageCategorizedLinksVm<LinkVm>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageProvisionLinksVm"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public KnowledgePageProvisionLinksVm(KnowledgeViewModel parent)
            : base(parent)
        {
            // Setup runs in the constructor after the base has finished, so base state is ready
            // before the links are prepared.
            this.Initialize();
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title.</returns>
        public override string Title => Resources.KnowledgeNavigationItemTitleProvisionLinks;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description.</returns>
        public override string Description => Resources.KnowledgeNavigationItemDescriptionProvisionLinks;

        /// <summary>
        /// Gets the filter place holder text as <see cref="string" />.
        /// </summary>
        public override string FilterPlaceHolderText => Resources.PlaceHolderFilterProvisionLinks;

        /// <summary>
        /// Loads the links as an asynchronous operation.
        /// </summary>
        /// <returns>A <see cref="Task"/> containing the links.</returns>
        protected override async Task<IList<LinkVm>> LoadLinksAsync()
        {
            List<LinkVm> items = new List<LinkVm>();
            var languages = this.Parent.LanguageVms.GetOrderedLanguages();
            // Passing null instead of the selected canton means these links do not depend on the
            // canton. Only links of type Occupation are requested, and they come back in the
            // parent's language order.
            var linkVms = await SelneRel.Modules.KnowledgeCenter.Service.KnowledgeService.Instance.GetLinksAsync(null, false, LinkType.Occupation, languages);

            // The results are wrapped as LinkVm items in a new list that the caller owns.
            items.AddItemsAsLinkVms(linkVms);
            return items;
        }
    }
}
