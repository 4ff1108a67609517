using System.Collections.Generic;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using SelneRel.Modules.KnowledgeCenter.Properties;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// The page of law links.
    /// </summary>
    public class KnowledgePageProvisionLawLinksVm : KnowledgePageLawLinksVm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageProvisionLawLinksVm" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="filters">The filters.</param>
        public KnowledgePageProvisionLawLinksVm(KnowledgeViewModel parent, ICollection<KnowledgeFilterValueBase> filters)
            : base(parent, AreaType.Providence, false, filters, true)
        {
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description.</returns>
        public override string Description => Resources.KnowledgeNavigationItemDescriptionProvisionLawLinks;

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title.</returns>
        public override string Title => Resources.KnowledgeNavigationItemTitleProvisionLawLinks;
    }
}
