using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailDbDao : DaoBase<IncomeDetail, IncomeDetailEntity>, IIncomeDetailDao
    {
        public IncomeDetailDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Details are looked up by IncomeDomicileId, not by an IncomeDetailId. No match gives an
        /// empty list, built inside the using block.
        /// </summary>
        public IEnumerable<IncomeDetail> GetItemsByIncomeDomicile(int incomeDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetails.Where(e => e.IncomeDomicileId == incomeDomicileId));
            }
        }
    }
}
