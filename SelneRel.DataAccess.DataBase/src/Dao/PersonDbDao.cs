/*
 * Loads the persons of one family, mapping PersonEntity rows to Person objects through DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class PersonDbDao : DaoBase<Person, PersonEntity>, IPersonDao
    {
        public PersonDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<Person> GetItemsByFamilyId(int familyId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The filter goes through the Family navigation and compares its Id, rather than
                // reading a key column on the person row itself.
                return this.GetItems(db.Persons.Where(p => p.Family.Id == familyId));
            }
        }
    }
}
