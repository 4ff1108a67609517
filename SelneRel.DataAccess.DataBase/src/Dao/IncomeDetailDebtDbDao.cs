using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailDebtDbDao : DaoBase<IncomeDetailDebt, IncomeDetailDebtEntity>, IIncomeDetailDebtDao
    {
        public IncomeDetailDebtDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns the debts whose IncomeDetailId matches. The query runs while the context is
        /// open, and an unknown id gives an empty list.
        /// </summary>
        public IEnumerable<IncomeDetailDebt> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailDebts.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
