/*
 * Adds to IDao a listing of DailyAllowanceInsurance items that belong to one Employment id,
 * alongside PartialRetirement.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IDailyAllowanceInsuranceDao : IDao<DailyAllowanceInsurance>
    {
        IEnumerable<DailyAllowanceInsurance> GetItemsByEmploymentId(int employmentId);
    }
}
