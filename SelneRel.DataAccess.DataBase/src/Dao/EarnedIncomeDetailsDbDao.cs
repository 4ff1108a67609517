/*
 * Reads and writes EarnedIncomeDetails records via inherited DaoBase operations, plus a lookup of
 * every record belonging to one provision id.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class EarnedIncomeDetailsDbDao : DaoBase<EarnedIncomeDetails, EarnedIncomeDetailsEntity>, IEarnedIncomeDetailsDao
    {
        public EarnedIncomeDetailsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<EarnedIncomeDetails> GetItemsByProvisionId(int provisionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems maps each matching entity into a new EarnedIncomeDetails and returns
                // the filled list before the context closes.
                return GetItems(context.EarnedIncomeDetails.Where(ei => ei.ProvisionId == provisionId));
            }
        }
    }
}
