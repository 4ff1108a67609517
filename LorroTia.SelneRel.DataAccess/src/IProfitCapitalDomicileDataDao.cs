using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalDomicileDataDao : IDao<DomicileData>
    {
        /// <summary>
        /// Uses the shared DomicileData type, filtered by profit capital domicile id.
        /// </summary>
        IEnumerable<DomicileData> GetItemsByProfitCapitalDomicile(int profitCapitalDomicileId);
    }
}
