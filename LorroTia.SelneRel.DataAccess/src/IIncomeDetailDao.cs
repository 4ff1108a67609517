/*
 * Adds to IDao a listing of IncomeDetail items for one income domicile id.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailDao : IDao<IncomeDetail>
    {
        IEnumerable<IncomeDetail> GetItemsByIncomeDomicile(int incomeDomicileId);
    }
}
