/*
 * Adds to IDao a listing of IncomeDetailRepartitionAssets items that belong to one income detail
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailRepartitionAssetsDao : IDao<IncomeDetailRepartitionAssets>
    {
        IEnumerable<IncomeDetailRepartitionAssets> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
