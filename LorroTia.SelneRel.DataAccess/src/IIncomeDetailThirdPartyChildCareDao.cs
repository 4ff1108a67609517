/*
 * Adds to IDao a listing of IncomeDetailThirdPartyChildCare items that belong to one income detail
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailThirdPartyChildCareDao : IDao<IncomeDetailThirdPartyChildCare>
    {
        IEnumerable<IncomeDetailThirdPartyChildCare> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
