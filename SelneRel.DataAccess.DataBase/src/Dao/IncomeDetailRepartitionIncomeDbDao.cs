using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailRepartitionIncomeDbDao : DaoBase<IncomeDetailRepartitionIncome, IncomeDetailRepartitionIncomeEntity>, IIncomeDetailRepartitionIncomeDao
    {
        public IncomeDetailRepartitionIncomeDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns the income repartitions whose IncomeDetailId matches. The list is built while
        /// the context is open, so enumerating it later is fine.
        /// </summary>
        public IEnumerable<IncomeDetailRepartitionIncome> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailRepartitionIncome.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
