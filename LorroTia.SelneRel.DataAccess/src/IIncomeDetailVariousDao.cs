/*
 * Adds to IDao a listing of IncomeDetailVarious items that belong to one income detail id.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailVariousDao : IDao<IncomeDetailVarious>
    {
        IEnumerable<IncomeDetailVarious> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
