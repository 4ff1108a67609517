using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailPurchaseDbDao : DaoBase<IncomeDetailPurchase, IncomeDetailPurchaseEntity>, IIncomeDetailPurchaseDao
    {
        public IncomeDetailPurchaseDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns purchases whose IncomeDetailId equals the argument. Matching happens in the
        /// query, and no match yields an empty list, not null.
        /// </summary>
        public IEnumerable<IncomeDetailPurchase> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailPurchases.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
