using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LifeAnnuityWithdrawalPlanCalculatorPlanDbDao : DaoBase<LifeAnnuityWithdrawalPlanCalculatorPlan, LifeAnnuityWithdrawalPlanCalculatorPlanEntity>, ILifeAnnuityWithdrawalPlanCalculatorPlanDao
    {
        public LifeAnnuityWithdrawalPlanCalculatorPlanDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// calculatorId is compared against LifeAnnuityWithdrawalCalculatorId, so it must be the id
        /// of a calculator record. An unknown id matches nothing.
        /// </summary>
        public IEnumerable<LifeAnnuityWithdrawalPlanCalculatorPlan> GetItemsByCalculatorId(int calculatorId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the context is disposed.
                return GetItems(context.LifeAnnuityWithdrawalPlan.Where(e => e.LifeAnnuityWithdrawalCalculatorId == calculatorId));
            }
        }
    }
}
