/*
 * Adds to IDao a listing of LossCarriedForward items that belong to one profit capital details id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILossesCarriedForwardDao : IDao<LossCarriedForward>
    {
        IEnumerable<LossCarriedForward> GetItemsByProfitCapitalDetailsId(int profitCapitalDetailsId);
    }
}
