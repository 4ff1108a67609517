/*
 * Adds to IDao a listing of PartialRetirement items that belong to one Employment id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IPartialRetirementDao : IDao<PartialRetirement>
    {
        IEnumerable<PartialRetirement> GetItemsByEmploymentId(int employmentId);
    }
}
