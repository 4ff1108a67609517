/*
 * Adds to IDao a listing of LobPlanRetirementBenefits items that belong to one LobPlan id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{

    public interface ILobPlanRetirementBenefitsDao : IDao<LobPlanRetirementBenefits>
    {
        IEnumerable<LobPlanRetirementBenefits> GetItemsByLobPlanId(int lobPlanId);
    }
}
