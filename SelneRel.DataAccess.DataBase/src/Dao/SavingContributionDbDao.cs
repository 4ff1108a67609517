using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class SavingContributionDbDao : DaoBase<SavingContribution, SavingContributionEntity>, ISavingContributionDao
    {
        public SavingContributionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Keyed by LobPlanDefinitionId. A plan definition may have several contributions, and all
        /// matching rows are returned.
        /// </summary>
        public IEnumerable<SavingContribution> GetItemsByLobPlanDefinitionId(int lobPlanDefinitionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.SavingContribution.Where(e => e.LobPlanDefinitionId == lobPlanDefinitionId));
            }
        }
    }
}
