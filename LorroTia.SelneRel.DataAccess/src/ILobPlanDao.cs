/*
 * Adds to IDao a listing of LobPlan items that belong to one LobDetails id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobPlanDao : IDao<LobPlan>
    {
        IEnumerable<LobPlan> GetItemsByLobDetailsId(int lobDetailsId);
    }
}
