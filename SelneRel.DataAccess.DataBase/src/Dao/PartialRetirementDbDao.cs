/*
 * Reads the partial-retirement records of one employment and turns PartialRetirementEntity rows
 * into PartialRetirement objects through the generic DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class PartialRetirementDbDao : DaoBase<PartialRetirement, PartialRetirementEntity>, IPartialRetirementDao
    {
        public PartialRetirementDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<PartialRetirement> GetItemsByEmploymentId(int employmentId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // Each call builds its own context, disposed on leaving the using block. Rows
                // qualify only when their EmploymentId equals the employmentId passed in.
                return this.GetItems(db.PartialRetirement.Where(pr => pr.EmploymentId == employmentId));
            }
        }
    }
}
