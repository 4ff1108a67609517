/*
 * Adds to IDao three ways to list Child items: by family id, by leading parent id or by second
 * parent id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IChildDao : IDao<Child>
    {
        IEnumerable<Child> GetItemsByFamilyId(int familyId);
        IEnumerable<Child> GetItemsByFamilyParentLeadingId(int familyParentLeadingId);
        IEnumerable<Child> GetItemsByFamilyParentSecondId(int familyParentSecondId);
    }
}
