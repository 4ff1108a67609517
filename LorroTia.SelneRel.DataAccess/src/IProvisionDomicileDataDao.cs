using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvisionDomicileDataDao : IDao<DomicileData>
    {
        /// <summary>
        /// Shares DomicileData; filtered by provision variant id, not by a domicile.
        /// </summary>
        IEnumerable<DomicileData> GetItemsByProvisionVariant(int provisionVariantId);
    }
}
