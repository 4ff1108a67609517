using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ISavingContributionDao : IDao<SavingContribution>
    {
        /// <summary>
        /// Contributions are listed per lob plan definition id.
        /// </summary>
        IEnumerable<SavingContribution> GetItemsByLobPlanDefinitionId(int lobPlanDefinitionId);
    }
}
