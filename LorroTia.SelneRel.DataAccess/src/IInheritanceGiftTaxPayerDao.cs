/*
 * Adds to IDao a listing of InheritanceGiftTaxPayer items that belong to one inheritance gift
 * variant id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IInheritanceGiftTaxPayerDao : IDao<InheritanceGiftTaxPayer>
    {
        IEnumerable<InheritanceGiftTaxPayer> GetItemsByInheritanceGiftVariant(int variantId);
    }
}
