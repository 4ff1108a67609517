using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailPensionDbDao : DaoBase<IncomeDetailPension, IncomeDetailPensionEntity>, IIncomeDetailPensionDao
    {
        public IncomeDetailPensionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Pensions are selected by IncomeDetailId in the database query. The mapped list is
        /// complete before the context is disposed, even when empty.
        /// </summary>
        public IEnumerable<IncomeDetailPension> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailPensions.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
