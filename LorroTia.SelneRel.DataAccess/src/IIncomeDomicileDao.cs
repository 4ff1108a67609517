/*
 * Adds to IDao a listing of IncomeDomicile items that belong to one income tax payer id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDomicileDao : IDao<IncomeDomicile>
    {
        IEnumerable<IncomeDomicile> GetItemsByIncomeTaxPayer(int incomeTaxPayerId);
    }
}
