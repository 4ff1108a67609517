/*
 * Adds to IDao a listing of IncomeDetailRepartitionIncome items that belong to one income detail
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailRepartitionIncomeDao : IDao<IncomeDetailRepartitionIncome>
    {
        IEnumerable<IncomeDetailRepartitionIncome> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
