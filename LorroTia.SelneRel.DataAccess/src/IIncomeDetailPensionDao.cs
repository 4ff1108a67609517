/*
 * Adds to IDao a listing of IncomeDetailPension items that belong to one income detail id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailPensionDao : IDao<IncomeDetailPension>
    {
        IEnumerable<IncomeDetailPension> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
