/*
 * Adds to IDao a listing of IncomeDetailDebt items that belong to one income detail id.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailDebtDao : IDao<IncomeDetailDebt>
    {
        IEnumerable<IncomeDetailDebt> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
