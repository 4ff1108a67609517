/*
 * Cantonal law links page: it supplies only a title and description, and passes the parent,
 * AreaType.Canton, the caller's filters and two flags to the law-links base.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using Five.Services.Knowledge.Core.Model.V1.Enums;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
	/// <summary>
	///     ViewModel of the cantonal law links page.
	/// </summary>
	public class KnowledgePageCantonLawLinksVm : KnowledgePageLawLinksVm
	{
        /// <summary>
        /// The final false is the only argument that differs from the federal law links page, which
        /// passes true.
        /// </summary>
        public KnowledgePageCantonLawLinksVm(KnowledgeViewModel parent, ICollection<KnowledgeFilterValueBase> filters)
            : base(parent, AreaType.Canton, true, filters, false)
		{
		}

        public override string Title => Properties.Resources.KnowledgeNavigationItemTitleCantonLawLinks;

		public override string Description => Properties.Resources.KnowledgeNavigationItemDescriptionCantonLawLinks;
	}
}
