/*
 * Adds to IDao a listing of DomicileData items that belong to one income domicile id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDomicileDataDao : IDao<DomicileData>
    {
        IEnumerable<DomicileData> GetItemsByIncomeDomicile(int incomeDomicileId);
    }
}
