/*
 * Adds to IDao a listing of LobCalculatorData items that belong to one LobCalculator id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobCalculatorDataDao : IDao<LobCalculatorData>
    {
        IEnumerable<LobCalculatorData> GetItemsByLobCalculatorId(int lobCalculatorId);
    }
}
