/*
 * Adds to IDao a listing of LobCalculatorPlanDefinition items that belong to one LobCalculatorData
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobCalculatorPlanDefinitionDao : IDao<LobCalculatorPlanDefinition>
    {
        IEnumerable<LobCalculatorPlanDefinition> GetItemsByLobCalculatorDataId(int lobCalculatorDataId);
    }
}
