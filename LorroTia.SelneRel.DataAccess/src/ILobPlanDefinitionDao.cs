/*
 * Adds to IDao a listing of LobPlanDefinition items that belong to one LobPlan id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobPlanDefinitionDao : IDao<LobPlanDefinition>
    {
        IEnumerable<LobPlanDefinition> GetItemsByLobPlanId(int lobPlanId);
    }
}
