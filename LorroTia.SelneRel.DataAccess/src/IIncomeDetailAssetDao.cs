/*
 * Adds to IDao a listing of IncomeDetailAsset items that belong to one income detail id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailAssetDao : IDao<IncomeDetailAsset>
    {
        IEnumerable<IncomeDetailAsset> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
