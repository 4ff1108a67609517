/*
 * Adds to IDao a listing of LobWithdrawalEntry items that belong to one LobPlan id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobWithdrawalEntryDao : IDao<LobWithdrawalEntry>
    {
        IEnumerable<LobWithdrawalEntry> GetItemsByLobPlanId(int lobPlanId);
    }
}
