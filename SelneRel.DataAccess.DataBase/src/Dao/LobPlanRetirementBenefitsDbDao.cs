using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobPlanRetirementBenefitsDbDao : DaoBase<LobPlanRetirementBenefits, LobPlanRetirementBenefitsEntity>, ILobPlanRetirementBenefitsDao
    {
        public LobPlanRetirementBenefitsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every retirement benefit row with the given LobPlanId. A plan with none gives no
        /// rows.
        /// </summary>
        public IEnumerable<LobPlanRetirementBenefits> GetItemsByLobPlanId(int lobPlanId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The using block disposes the context on return, so GetItems must read the rows
                // first.
                return GetItems(context.LobPlanRetirementBenefits.Where(e => e.LobPlanId == lobPlanId));
            }
        }
    }
}
