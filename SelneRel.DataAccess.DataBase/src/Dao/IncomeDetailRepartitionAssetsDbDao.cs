using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailRepartitionAssetsDbDao : DaoBase<IncomeDetailRepartitionAssets, IncomeDetailRepartitionAssetsEntity>, IIncomeDetailRepartitionAssetsDao
    {
        public IncomeDetailRepartitionAssetsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns the asset repartitions for one income detail, filtered in the database. An id
        /// with no rows gives an empty list, never null.
        /// </summary>
        public IEnumerable<IncomeDetailRepartitionAssets> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailRepartitionAssets.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
