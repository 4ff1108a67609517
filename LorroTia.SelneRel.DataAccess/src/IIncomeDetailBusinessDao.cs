/*
 * Adds to IDao a listing of IncomeDetailBusiness items that belong to one income detail id.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailBusinessDao : IDao<IncomeDetailBusiness>
    {
        IEnumerable<IncomeDetailBusiness> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
