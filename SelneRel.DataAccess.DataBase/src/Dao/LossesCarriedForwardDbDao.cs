using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// Maps LossesCarriedForwardEntity rows to LossCarriedForward objects.
    /// </summary>
    public class LossesCarriedForwardDbDao : DaoBase<LossCarriedForward, LossesCarriedForwardEntity>, ILossesCarriedForwardDao
    {
        public LossesCarriedForwardDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on ProfitCapitalDetailsId only. An id with no stored losses gives no rows.
        /// </summary>
        public IEnumerable<LossCarriedForward> GetItemsByProfitCapitalDetailsId(int profitCapitalDetailsId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows before the context is disposed.
                return GetItems(context.LossesCarriedForward.Where(e => e.ProfitCapitalDetailsId == profitCapitalDetailsId));
            }
        }
    }
}
