/*
 * Adds to IDao a listing of LobPurchaseEntry items that belong to one LobPlan id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobPurchaseEntryDao : IDao<LobPurchaseEntry>
    {
        IEnumerable<LobPurchaseEntry> GetItemsByLobPlanId(int lobPlanId);
    }
}
