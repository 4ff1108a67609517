/*
 * Adds to IDao a listing of IncomeDetailPurchase items that belong to one income detail id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailPurchaseDao : IDao<IncomeDetailPurchase>
    {
        IEnumerable<IncomeDetailPurchase> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
