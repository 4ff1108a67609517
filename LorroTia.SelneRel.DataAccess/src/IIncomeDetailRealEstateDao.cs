/*
 * Adds to IDao a listing of IncomeDetailRealEstate items that belong to one income detail id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailRealEstateDao : IDao<IncomeDetailRealEstate>
    {
        IEnumerable<IncomeDetailRealEstate> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
