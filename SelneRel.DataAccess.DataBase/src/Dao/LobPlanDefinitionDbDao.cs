using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobPlanDefinitionDbDao : DaoBase<LobPlanDefinition, LobPlanDefinitionEntity>, ILobPlanDefinitionDao
    {
        public LobPlanDefinitionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on LobPlanId, the same key the retirement benefit, purchase and withdrawal
        /// loaders use.
        /// </summary>
        public IEnumerable<LobPlanDefinition> GetItemsByLobPlanId(int lobPlanId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems has to read the query while the context is open.
                return GetItems(context.LobPlanDefinition.Where(e => e.LobPlanId == lobPlanId));
            }
        }
    }
}
