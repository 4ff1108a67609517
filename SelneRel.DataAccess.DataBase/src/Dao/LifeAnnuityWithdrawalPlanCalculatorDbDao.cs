using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LifeAnnuityWithdrawalPlanCalculatorDbDao : DaoBase<LifeAnnuityWithdrawalPlanCalculator, LifeAnnuityWithdrawalPlanCalculatorEntity>, ILifeAnnuityWithdrawalPlanCalculatorDao
    {
        public LifeAnnuityWithdrawalPlanCalculatorDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on DossierId only. A dossier may hold several calculators, and their ids key the
        /// plan loader.
        /// </summary>
        public IEnumerable<LifeAnnuityWithdrawalPlanCalculator> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The rows must be read in GetItems, since the using block disposes the context
                // right after.
                return GetItems(context.LifeAnnuityWithdrawalPlanCalculators.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
