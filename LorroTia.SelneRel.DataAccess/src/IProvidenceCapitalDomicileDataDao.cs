using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidenceCapitalDomicileDataDao : IDao<DomicileData>
    {
        /// <summary>
        /// Shares the DomicileData type; filtered by providence capital domicile id.
        /// </summary>
        IEnumerable<DomicileData> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId);
    }
}
