/*
 * Reads and writes DailyAllowanceInsurance records via inherited DaoBase operations, plus a lookup
 * of every record tied to one employment id.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class DailyAllowanceInsuranceDbDao : DaoBase<DailyAllowanceInsurance, DailyAllowanceInsuranceEntity>, IDailyAllowanceInsuranceDao
    {
        public DailyAllowanceInsuranceDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<DailyAllowanceInsurance> GetItemsByEmploymentId(int employmentId)
        {
            // A fresh context is opened on the shared connection for each call and is disposed
            // after GetItems has copied the matches into a list.
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.DailyAllowanceInsurance.Where(ei => ei.EmploymentId == employmentId));
            }
        }
    }
}
