/*
 * Reads and writes IncomeCreditsPayments records via inherited DaoBase operations, plus a lookup
 * of every record tied to one domicile id.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeCreditsPaymentsDbDao : DaoBase<IncomeCreditsPayments, IncomeCreditsPaymentsEntity>, IIncomeCreditsPaymentsDao
    {
        public IncomeCreditsPaymentsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<IncomeCreditsPayments> GetItemsByDomicile(int domicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The argument is compared with DomicileId, and GetItems maps the matches into a
                // list that is empty when none exist.
                return GetItems(context.IncomeCreditsPayments.Where(icp => icp.DomicileId == domicileId));
            }
        }
    }
}
