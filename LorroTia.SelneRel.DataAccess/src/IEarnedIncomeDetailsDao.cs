/*
 * Adds to IDao a listing of EarnedIncomeDetails by provision id; Employment records are listed
 * from these ids.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IEarnedIncomeDetailsDao : IDao<EarnedIncomeDetails>
    {
        IEnumerable<EarnedIncomeDetails> GetItemsByProvisionId(int provision);
    }
}
