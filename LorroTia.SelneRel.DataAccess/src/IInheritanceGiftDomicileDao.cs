/*
 * Adds to IDao a listing of InheritanceGiftDomicile items that belong to one inheritance gift tax
 * payer id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IInheritanceGiftDomicileDao : IDao<InheritanceGiftDomicile>
    {
        IEnumerable<InheritanceGiftDomicile> GetItemsByInheritanceGiftTaxPayer(int taxPayerId);
    }
}
