/*
 * Adds to IDao a listing of LobCalculatorAgeGroup items that belong to one LobCalculator
 * definition id.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobCalculatorAgeGroupDao : IDao<LobCalculatorAgeGroup>
    {
        IEnumerable<LobCalculatorAgeGroup> GetItemsByLobCalculatorDefinitionId(int lobCalculatorDefinitionId);               
    }
}
