using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailThirdPartyChildCareDbDao : DaoBase<IncomeDetailThirdPartyChildCare, IncomeDetailThirdPartyChildCareEntity>, IIncomeDetailThirdPartyChildCareDao
    {
        public IncomeDetailThirdPartyChildCareDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Third-party child care rows are selected by IncomeDetailId in the query. The mapped list
        /// is filled before disposal and is empty when nothing matches.
        /// </summary>
        public IEnumerable<IncomeDetailThirdPartyChildCare> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailThirdPartyChildCares.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
