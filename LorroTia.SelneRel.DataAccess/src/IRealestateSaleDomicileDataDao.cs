using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IRealestateSaleDomicileDataDao : IDao<DomicileData>
    {
        /// <summary>
        /// Shares DomicileData; filtered by real estate sale domicile id.
        /// </summary>
        IEnumerable<DomicileData> GetItemsByRealestateSaleDomicile(int realestateSaleDomicileId);
    }
}
