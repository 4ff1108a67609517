using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailAssetDbDao : DaoBase<IncomeDetailAsset, IncomeDetailAssetEntity>, IIncomeDetailAssetDao
    {
        public IncomeDetailAssetDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Loads the assets belonging to one income detail. The filter runs in the database, and
        /// the list is complete before the context closes.
        /// </summary>
        public IEnumerable<IncomeDetailAsset> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailAssets.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
