/*
 * Adds to IDao a listing of Employment items that belong to one EarnedIncomeDetails id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IEmploymentDao : IDao<Employment>
    {
        IEnumerable<Employment> GetItemsByEarnedIncomeDetailsId(int earnedIncomeDetailId);
    }
}
