/*
 * Adds to IDao a listing of IncomeCreditsPayments items that belong to one domicile id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeCreditsPaymentsDao : IDao<IncomeCreditsPayments>
    {
        IEnumerable<IncomeCreditsPayments> GetItemsByDomicile(int domicileId);
    }
}
