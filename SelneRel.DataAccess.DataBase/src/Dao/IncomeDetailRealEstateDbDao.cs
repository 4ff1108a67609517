using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailRealEstateDbDao : DaoBase<IncomeDetailRealEstate, IncomeDetailRealEstateEntity>, IIncomeDetailRealEstateDao
    {
        public IncomeDetailRealEstateDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Real estate rows are filtered by IncomeDetailId in the query. The result is a filled
        /// list, so it outlives the disposed context.
        /// </summary>
        public IEnumerable<IncomeDetailRealEstate> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailRealEstates.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
