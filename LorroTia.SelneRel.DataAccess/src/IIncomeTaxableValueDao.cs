/*
 * Adds to IDao a listing of IncomeTaxableValue items that belong to one income domicile id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeTaxableValueDao : IDao<IncomeTaxableValue>
    {
        IEnumerable<IncomeTaxableValue> GetItemsByIncomeDomicile(int incomeDomicileId);
    }
}
