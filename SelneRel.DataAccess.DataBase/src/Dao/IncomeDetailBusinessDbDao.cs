using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailBusinessDbDao : DaoBase<IncomeDetailBusiness, IncomeDetailBusinessEntity>, IIncomeDetailBusinessDao
    {
        public IncomeDetailBusinessDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every business row whose IncomeDetailId equals the argument. An id with no rows
        /// yields an empty list rather than null.
        /// </summary>
        public IEnumerable<IncomeDetailBusiness> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailBusinesses.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
