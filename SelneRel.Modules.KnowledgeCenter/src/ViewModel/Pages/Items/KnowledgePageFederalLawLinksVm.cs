/*
 * Federal law links page: it passes the parent, AreaType.Canton, the filters and two flags to the
 * law-links base, and its last flag is true where the cantonal page passes false.
 */
using System.Collections.Generic;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
	public class KnowledgePageFederalLawLinksVm : KnowledgePageLawLinksVm
	{
        public KnowledgePageFederalLawLinksVm(KnowledgeViewModel parent, ICollection<KnowledgeFilterValueBase> filters)
            : base(parent, AreaType.Canton, true, filters, true)
		{
		}

		public override string Description => Properties.Resources.KnowledgeNavigationItemDescriptionFederalLawLinks;

		public override string Title => Properties.Resources.KnowledgeNavigationItemTitleFederalLawLinks;
	}
}
