/*
 * Adds to IDao a listing of InheritanceGiftTaxableValue items that belong to one inheritance gift
 * domicile id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IInheritanceGiftTaxableValueDao : IDao<InheritanceGiftTaxableValue>
    {
        IEnumerable<InheritanceGiftTaxableValue> GetItemsByInheritanceGiftDomicile(int domicileId);
    }
}
