using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailVariousDbDao : DaoBase<IncomeDetailVarious, IncomeDetailVariousEntity>, IIncomeDetailVariousDao
    {
        public IncomeDetailVariousDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns the various entries whose IncomeDetailId matches the argument. Filtering happens
        /// in the database, and an unknown id gives an empty list.
        /// </summary>
        public IEnumerable<IncomeDetailVarious> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailVarious.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
