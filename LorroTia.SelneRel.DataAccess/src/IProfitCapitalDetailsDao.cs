/*
 * Adds to IDao a listing of ProfitCapitalDetail items that belong to one profit capital domicile
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalDetailsDao : IDao<ProfitCapitalDetail>
    {
        IEnumerable<ProfitCapitalDetail> GetItemsByProfitCapitalDomicileId(int profitCapitalDomicileId);
    }
}
