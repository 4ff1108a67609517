/*
 * Reads and writes Employment records via inherited DaoBase operations, plus a lookup of every
 * employment under one earned-income details id.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class EmploymentDbDao : DaoBase<Employment, EmploymentEntity>, IEmploymentDao
    {
        public EmploymentDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<Employment> GetItemsByEarnedIncomeDetailsId(int earnedIncomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // Filters on EarnedIncomeDetailsId, and an unknown id yields an empty list rather
                // than null or an exception.
                return GetItems(context.Employment.Where(ei => ei.EarnedIncomeDetailsId == earnedIncomeDetailId));
            }
        }
    }
}
