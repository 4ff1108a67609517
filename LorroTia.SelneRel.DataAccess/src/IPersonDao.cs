/*
 * Adds to IDao a listing of Person items that belong to one family id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IPersonDao : IDao<Person>
    {
        IEnumerable<Person> GetItemsByFamilyId(int familyId);
    }
}
